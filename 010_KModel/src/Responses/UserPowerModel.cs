/*
 * Holds a single operate string; no other permission data is kept.
 */
namespace K.Model.Responses
{
   public  class UserPowerModel
    {
       /// <summary>
       /// 权限操作权限
       /// </summary>
        public   string operate { get; set; }
    }
}
