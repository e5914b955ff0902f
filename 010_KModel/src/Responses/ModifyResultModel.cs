/*
 * Holds a member record returned after a change: member and category numbers, category name,
 * telephone, name, id card, birthday, sex and memo, all as strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class ModifyResultModel
    {
        public string vip_no { set; get; }
        public string category_no { set; get; }
        public string category_name { set; get; }
        public string telephone { set; get; }
        public string name { set; get; }
        public string id_card { set; get; }
        public string birthday { set; get; }
        public string sex { set; get; }
        public string memo { set; get; }
    }
}
