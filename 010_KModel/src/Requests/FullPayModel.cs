/*
 * Wraps only a token, which the single constructor requires, so no parameterless constructor
 * exists.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 删除整单支付
    /// </summary>
    public class FullPayModel
    {
        public string token { get; set; }

        public FullPayModel(string token)
        {
            this.token = token;
        }

    }
}
