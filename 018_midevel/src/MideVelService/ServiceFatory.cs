/*
 * Picks the ServiceClass subclass that handles a given two-character sheet code and hands it both
 * identifiers. GetService compares p_sheetno against fixed string codes in turn, constructs the
 * matching service, and stores p_sheetid and p_sheetno on it, so that later calls such as
 * getConditionParm can read them. Several codes share one service: 05, 13, 18, 25 and 34 all give
 * a SubjectInfoService, and both 12 and 38 give a SubjectTypeService.
 */
using midevel.MideVelService;
using System;

namespace midevel.MideVelService
{
    public class ServiceFatory
    {
        public static ServiceClass ServiceModel
        {
            get;set;
        }

        /// <summary>
        /// Comparisons are exact string equality, so codes must be written as two-digit strings
        /// such as "05"; "5" does not match. Each call constructs a new instance, so identifiers
        /// set on one service do not carry over to another.
        /// </summary>
        public static  ServiceClass GetService(string p_sheetid, string p_sheetno)
        {
            ServiceClass Service = null;

            try
            {
                
                // No code appears in more than one branch, so reordering the branches does not
                // change which service a code gets.
                if(p_sheetno=="01")
                {
                    Service = new SheetIdInfoService();
                }
                else if (p_sheetno == "02")
                {
                    Service = new VoucherService();
                }
                else if (p_sheetno == "03" || p_sheetno == "23")
                {
                    Service = new SheetBaseConfigService();
                }
                else if (p_sheetno == "04" || p_sheetno == "24" || p_sheetno == "26" )
                {
                    Service = new SheetSubjectConfigService();
                }
                else if (p_sheetno == "05" || p_sheetno == "13" || p_sheetno == "18" || p_sheetno == "25" || p_sheetno == "34")
                {
                    Service = new SubjectInfoService();
                }
                else if (p_sheetno == "06" || p_sheetno == "22" )
                {
                    Service = new SubPayService();
                }
                else if (p_sheetno == "07" )
                {
                    Service = new SubProService();
                }
                else if (p_sheetno == "08" || p_sheetno == "20")
                {
                    Service = new SubClsService();
                }
                else if (p_sheetno == "09" || p_sheetno == "19")
                {
                    Service = new SubTaxService();
                }
                else if (p_sheetno == "10" || p_sheetno == "16" || p_sheetno == "17" || p_sheetno == "28" || p_sheetno == "29" || p_sheetno == "36")
                {
                    Service = new ProjectInfoService();
                }
                else if (p_sheetno == "11" || p_sheetno == "15")
                {
                    Service = new ProjectTypeInfoService();
                }
                else if (p_sheetno == "12" )
                {
                    Service = new SubjectTypeService();
                }
                else if (p_sheetno == "14" || p_sheetno == "21")
                {
                    Service = new SubPoolService();
                }
                else if (p_sheetno == "27")
                {
                    Service = new SubBranchService();
                }
                else if (p_sheetno == "35")
                {
                    Service = new SubSupcustService();
                }
                else if (p_sheetno == "37")
                {
                    Service = new VoucherWordService();
                }
                else if (p_sheetno == "38")
                {
                    Service = new SubjectTypeService();
                }


                // Both identifiers are set after construction so that every service, whatever its
                // type, carries the values its getConditionParm override uses; SubjectInfoService,
                // for example, reads p_sheetno to choose between subject_parentid and subject_id.
                Service.p_sheetid = p_sheetid;
                Service.p_sheetno = p_sheetno;
                return Service;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

       
   }
}
