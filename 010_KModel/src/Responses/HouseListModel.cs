namespace K.Model.Responses
{
  /// <summary>
  /// Store house entry with the same fields as HouseDataModel.
  /// </summary>
  public  class HouseListModel
    {
       /// <summary>
       /// 仓位code
       /// </summary>
        public string store_house_no { get; set; }
       /// <summary>
       /// 仓位名称
       /// </summary>
        public string store_house_name { get; set; }
    }
}
