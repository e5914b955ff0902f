/*
 * Inherits token and operate from BaseRequestModel and adds a plan_id string.
 */
namespace K.Model.Requests
{
    public class PaidDetailQueryModel:BaseRequestModel
    {
        /// <summary>
        /// 表计划编号
        /// </summary>
        public  string plan_id { get; set; }
    }
}
