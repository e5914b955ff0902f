/*
 * Holds a store house number and name as strings.
 */
namespace K.Model.Responses
{
   public class HouseDataModel
    {
        public string store_house_no { get; set; }
        /// <summary>
        /// 仓位名称
        /// </summary>
        public string store_house_name { get; set; }
    }
}
