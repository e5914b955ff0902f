/*
 * Holds the shared FendaRelFun whose KCParm the factories reset.
 */
namespace EvneTro
{
   public static class FendaRelCommon //公共类
   {
       public static FendaRelFun KCFun { get; set; }
   }
}
