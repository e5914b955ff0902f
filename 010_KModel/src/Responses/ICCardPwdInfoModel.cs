/*
 * Carries a single string, pos_card_pwd, filled from a JSON response by property name.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class ICCardPwdInfoModel
    {
        public string pos_card_pwd { set; get; }
    }
}
