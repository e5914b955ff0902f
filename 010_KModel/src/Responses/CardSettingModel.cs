/*
 * Holds card reader settings. Every one is a string except CscM1sector.
 */
namespace K.Model.Responses
{
    public class CardSettingModel
    {
        public string  CardType{get;set;}
        public string  CscSup{get;set;}
        /// <summary>
        /// This is an int, so a value that is never set reads as 0 rather than null, and 0 cannot
        /// be told apart from an explicit zero.
        /// </summary>
        public int CscM1sector{get;set;}
        public string  CscCom{get;set;}
       
        public string CscSupCK{get;set;}
        public string  CscComCK{get;set;}
        public string  CscHeader{get;set;}
        public string  CscFooter{get;set;}
        public string  CscRemovelen{get;set;}
        public string  PostUrl{get;set;}
        public string  CscRead{get;set;}
    }
}
