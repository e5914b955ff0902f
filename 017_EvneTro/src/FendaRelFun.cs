/*
 * Handles card-reader commands that arrive in a FendaRelParm. CallFunc first validates a
 * decrypted, time-limited request token. It then sends "Change" commands to a reader from
 * ChangeCardFactory; for other commands it decrypts the customer password, resolves an IC or
 * magnetic reader class from the supplier table and runs the requested operation. Outcomes go back
 * on the same parameter object as RetCode, Message and OutValule. Reader settings live in the
 * shared FendaRelCommon.KCFun.KCParm and in the DEVICE section of its INI file: GetCardSetup reads
 * them, SetupCard and CompatibleCard rewrite both, and resolved reader class names are cached
 * there. CallFuncCheck is a reduced path that only tests whether a reader initializes.
 */
using EvneTro.ZenvaRel;
using EvneTro.ChangeCardAll;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace EvneTro
{
    /// <summary>
    /// Methods read and write settings through FendaRelCommon.KCFun.KCParm rather than this
    /// object's own KCParm, so they act on the shared instance whichever object runs them; only
    /// KStep and DtCardType belong to this object.
    /// </summary>
    public class FendaRelFun
    {
        /// <summary>
        /// Both entry points are used to decrypt an ANSI string into a native buffer, returned as a
        /// pointer plus a byte count. Callers copy the bytes out with StringCopy and then hand the
        /// pointer to FreeMemory. CardParm.Origin == "1" selects the Std entry point.
        /// </summary>
        [DllImport("km_enc_card.dll", EntryPoint = "DecStringCard", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DecStringCard(string szMethod, out IntPtr value, out int plSize);
        [DllImport("km_enc_card.dll", EntryPoint = "DecStringCardStd", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DecStringCardStd(string szMethod, out IntPtr value, out int plSize);

        [DllImport("km_enc_card.dll", EntryPoint = "FreeMemory", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int FreeMemory(IntPtr value);

        /// <summary>
        /// Used to copy plSize bytes from the native pointer into a managed array. Callers make
        /// that array one byte longer, so a zero follows the copied bytes and is stripped after
        /// decoding.
        /// </summary>
        [DllImport("StringHelper.dll", EntryPoint = "StringCopy", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int StringCopy(byte[] bytest, int size, IntPtr inValue, int plSize);

        /// <summary>
        /// Used by GetEnPassWord to fill a three-byte buffer from the six ASCII bytes of a hex
        /// password.
        /// </summary>
        [DllImport("MWIC_32_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern short asc_hex(byte[] asc, byte[] hex, int length);
        [DllImport("MWIC_32_km.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling =true)]
        private static extern short hex_asc(byte[] hex, byte[] asc, int length);

        /// <summary>
        /// Shared settings holder, reached elsewhere through FendaRelCommon.KCFun.KCParm. Between
        /// calls it keeps the chosen readers, the cached reader class names, the *Set values and
        /// the INI path.
        /// </summary>
        public FendaRelParm KCParm { get; set; }

        /// <summary>
        /// Settings form kept alive between SetupCard calls. Null means no form is open; it is
        /// cleared again once the form reports that it has closed.
        /// </summary>
        public FendaRelStepForm KStep { get; set; }

        /// <summary>
        /// Reader table left by the last FilterCardType call, after the FilterType removals and,
        /// for ZHJ, the allowed-list removals.
        /// </summary>
        public DataTable DtCardType { get; set; }

        public FendaRelFun()
        {

        }

        /// <summary>
        /// Returns true when a command ran or when a check rejected it; the real outcome is in
        /// CardParm.RetCode: 0 success, -1 failure, 1 still waiting, 2 setup closed unsaved.
        /// Returns false for an unknown command, a failed SetCardSetup or a failed CompatibleCard,
        /// so callers must read RetCode and not only the bool.
        /// </summary>
        public Boolean CallFunc(FendaRelParm CardParm)
        {
            bool Rt = false;                                // 调用是否成功返回值
            FendaRelClass theClass = null;                    // FendaRelClass类             
            ChangeCardClass ChangeTheClass = null;          // ChangeCardClass类
            StringBuilder logtest = new StringBuilder();
            // 入参的日志信息
            #region 入参的日志信息
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.OperType))
            {
                // The entry log is built from the shared KCParm, not from the CardParm argument.
                // The password appears only as asterisks, and fields that are blank are left out.
                logtest.Append("入参:OperType = " + FendaRelCommon.KCFun.KCParm.OperType);
            }
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.InputValule))
            {
                logtest.Append(" InputValule = " + FendaRelCommon.KCFun.KCParm.InputValule);
            }
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.PassWord))
            {
                logtest.Append(" PassWord = ******");
            }
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.PDChek))
            {
                logtest.Append(" PDChek = " + FendaRelCommon.KCFun.KCParm.PDChek);
            }
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.ErpVersion))
            {
                logtest.Append(" ErpVersion = " + FendaRelCommon.KCFun.KCParm.ErpVersion);
            }
            if (!string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.CscType))
            {
                logtest.Append(" CscType = " + FendaRelCommon.KCFun.KCParm.CscType);
            }
            KmLog.WriteLog(logtest.ToString());
            #endregion
            // A fresh builder keeps the reader details logged next apart from the entry line.
            logtest = new StringBuilder();

            // A failed token check still returns true; the rejection is carried by RetCode -1 and
            // the Message that CheckValid set.
            if (!CheckValid(CardParm))    // 验证通信是否有效
            {
                KmLog.WriteLog("返回:" + CardParm.Message);
                return true;
            }

            // Any OperType that contains "Change" takes this branch. It uses a separate reader
            // factory and skips password decryption, the empty-password check, EnPassWord and
            // ReadPlan.
            if (CardParm.OperType.Contains( "Change"))           // 切换友商IC读卡
            {
                #region 切换IC调用
                logtest.Append(" 友商IC读卡器 = " + CardParm.ChangeCscSup);
                logtest.Append(" 友商IC端口 = " + CardParm.ChangeCscCom);
                logtest.Append(" 友商IC扇区 = " + CardParm.ChangeCscM1sector);
                KmLog.WriteLog(logtest.ToString());

                // The reader class name is looked up by display name in ChangeCscSupList and
                // cached in the shared settings. While it is set, a later call with a different
                // ChangeCscSup reuses the cached name. If no row matches, it stays blank.
                if (string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.ChangeCscSupClass))
                {
                    foreach (DataRow dr in FendaRelCommon.KCFun.KCParm.ChangeCscSupList.Rows)
                    {
                        if (dr["CscSupName"].ToString() == CardParm.ChangeCscSup)
                        {
                            FendaRelCommon.KCFun.KCParm.ChangeCscSupClass = dr["CscSup"].ToString();
                            break;
                        }
                    }
                }

                // 调用读卡器
                ChangeTheClass = ChangeCardFactory.GetInstance(FendaRelCommon.KCFun.KCParm.ChangeCscSupClass);

                // Only three Change commands exist; each gives RetCode 0 or -1 and returns true,
                // while an unknown one falls to default with Rt false.
                switch (CardParm.OperType)
                {
                    case "ChangeReadCard":
                        // The reader is only called when ChangeCardFactory.Reasult is 1; any other
                        // value reports a wrong reader setting and clears OutValule.
                        if (ChangeCardFactory.Reasult == 1)
                        {
                            if (!ChangeTheClass.ReadCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "ChangeRestCard":
                        if (ChangeCardFactory.Reasult == 1)
                        {
                            if (!ChangeTheClass.RenewCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "ChangeExitCard":
                        if (ChangeCardFactory.Reasult == 1)
                        {
                            if (!ChangeTheClass.ExitCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                                // Only a successful close sets a success Message; the other
                                // commands keep whatever Message the reader left.
                                CardParm.Message = "读卡器关闭成功！";
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确！";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    // 没有找到对应指令
                    default:
                        // Rt stays false here, so an unknown Change command is the one case in
                        // this branch that returns false.
                        CardParm.RetCode = -1;
                        CardParm.Message = "没有找到对应指令！";
                        break;
                }

                #endregion
            }
            else
            {
                // The encrypted password is replaced by its decrypted text before any later check
                // reads it; a blank input becomes an empty string without a native call.
                CardParm.PassWord = GetPwd(CardParm, CardParm.PassWord);    // 获得解密后的6位数密码

                // 检查客户密码是否为空，进行判断
                if (CheckPwdEmpy(CardParm))
                {
                    // CheckPwdEmpy returns true to mean stop: the call ends here and returns true,
                    // with RetCode -1 and the message already set and logged.
                    return true;
                }

                // For ZHJ with this one IC reader name, a 12-character password keeps only its
                // last six characters; for example "abcdefghijkl" becomes "ghijkl".
                if (CardParm.ErpVersion == "ZHJ" && CardParm.CscSup == "明华M1-U100" && CardParm.PassWord.Length == 12)
                {
                    CardParm.PassWord = CardParm.PassWord.Substring(6, 6);
                }
                // 客户密码
                if (CardParm.ErpVersion == "ADV10" || CardParm.ErpVersion == "ZY10" )
                {
                    // ADV10 and ZY10 also get a reader-specific key form of the password in
                    // EnPassWord. GetEnPassWord reads the password from the shared settings, not
                    // from CardParm.
                    CardParm.EnPassWord = GetEnPassWord(CardParm);
                }

                // CscType "CK" selects a magnetic-card reader; every other value, including an
                // empty one, falls to the IC path.
                if (CardParm.CscType == "CK")
                {
                    #region 切换磁卡调用
                    logtest.Append(" 磁卡读卡器 = " + CardParm.CscSupCK);
                    logtest.Append(" 磁卡端口 = " + CardParm.CscComCK);
                    // Same one-time lookup as on the Change path, matched against CscSupCK and
                    // cached in CscSupClassCK in the shared settings.
                    if (string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.CscSupClassCK))
                    {
                        foreach (DataRow dr in FendaRelCommon.KCFun.KCParm.CscSupList.Rows)
                        {
                            if (dr["CscSupName"].ToString() == CardParm.CscSupCK)
                            {
                                FendaRelCommon.KCFun.KCParm.CscSupClassCK = dr["CscSup"].ToString();
                                break;
                            }
                        }
                    }
                    // 调用读卡器
                    theClass = FendaRelFactory.GetInstanceCK(FendaRelCommon.KCFun.KCParm.CscSupClassCK);
                    #endregion
                }
                else
                {
                    #region 切换IC调用
                    logtest.Append(" IC读卡器 = " + CardParm.CscSup);
                    logtest.Append(" IC端口 = " + CardParm.CscCom);
                    logtest.Append(" IC扇区 = " + CardParm.CscM1sector);
                    // The lookup only runs while CscSupClass is blank. Once it is set, a later
                    // change of CscSup alone does not pick a different reader class.
                    if (string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.CscSupClass))
                    {
                        foreach (DataRow dr in FendaRelCommon.KCFun.KCParm.CscSupList.Rows)
                        {
                            if (dr["CscSupName"].ToString() == CardParm.CscSup)
                            {
                                FendaRelCommon.KCFun.KCParm.CscSupClass = dr["CscSup"].ToString();
                                break;
                            }
                        }
                    }
                    // 调用读卡器
                    theClass = FendaRelFactory.GetInstance(FendaRelCommon.KCFun.KCParm.CscSupClass);
                    #endregion
                }
                KmLog.WriteLog(logtest.ToString());
                // ReadPlan is recomputed on every call: "1" for ZY10 and ADV10, "0" otherwise;
                // "ZHJ", for example, gives "0".
                if (CardParm.ErpVersion == "ZY10" || CardParm.ErpVersion == "ADV10")
                {
                    CardParm.ReadPlan = "1";
                }
                else
                {
                    CardParm.ReadPlan = "0";
                }
		        switch (CardParm.OperType)
                {
                    // Setup works by polling. The first call opens a modeless form and returns
                    // RetCode 1. Later calls keep returning 1 until the form sets Bclose. Then the
                    // result is 0 if Bsave is set, 2 otherwise, and KStep is reset.
                    case "SetupCard":         // 读卡器设置
                        Rt = true;
                        if ( KStep == null)
                        {
                            KStep = new FendaRelStepForm();
                            KStep.Show();
                            CardParm.RetCode = 1;
                            CardParm.Message = "";
                            CardParm.OutValule = "请等待返回结果";
                        }
                        else
                        {
                            if ( KStep.Bclose == true)
                            {
                                if ( KStep.Bsave == true)
                                {
                                    CardParm.RetCode = 0;
                                }
                                else
                                {
                                    CardParm.RetCode = 2;
                                }
                                // Clearing KStep is what makes the next SetupCard call open a new
                                // form instead of polling the closed one.
                                KStep = null;
                                CardParm.Message = "";
                                CardParm.OutValule = "成功打开设置";
                            }
                            else
                            {
                                CardParm.RetCode = 1;
                                CardParm.Message = "";
                                CardParm.OutValule = "请等待返回结果";
                            }
                        }
                        break;
                    case "InitCard":          // 读卡
                    case "InitCardTest":      // 读卡检查
                        // Every reader operation is gated on FendaRelFactory.Reasult == 1, which is
                        // set by the GetInstance call above. Any other value returns -1 with
                        // "读卡器设定不正确" and the reader is not called.
                        if (FendaRelFactory.Reasult == 1)
                        {
                            // InitCard and InitCardTest both call the reader's InitCard here; only
                            // CallFuncCheck closes the reader afterwards for InitCardTest.
                            if ( !theClass.InitCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "ReadCard":          // 读卡信息
                        if (FendaRelFactory.Reasult == 1)
                        {
                            if (!theClass.ReadCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "WriteCard":          // 写卡
                        if (FendaRelFactory.Reasult == 1)
                        {
                            if (!theClass.WriteCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "RestCard":          // 挂失
                        if (FendaRelFactory.Reasult == 1)
                        {
                            // RestCard is carried out by the reader's RenewCard; on failure
                            // RetCode is -1 and Message is whatever the reader set.
                            if (!theClass.RenewCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "PasswordCard":      // 密码初始化
                        if (FendaRelFactory.Reasult == 1)
                        {
                            // PasswordCard maps to the reader's FirstInitCard, the same first step
                            // that SendCard uses.
                            if (!theClass.FirstInitCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    // Issuing a card runs FirstInitCard and then WriteCard. WriteCard only runs
                    // when the first step succeeded, and a failure in either step gives RetCode
                    // -1.
                    case "SendCard":          // 发卡
                        if (FendaRelFactory.Reasult == 1)
                        {
                            if (!theClass.FirstInitCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                if (!theClass.WriteCard(CardParm))
                                {
                                    CardParm.RetCode = -1;
                                }
                                else
                                {
                                    CardParm.RetCode = 0;
                                    CardParm.Message = "发卡成功！";
                                }
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确！";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "CscPwd":      // 客户密码检查
                    case "CheckPwd":
                        // CscPwd and CheckPwd share this path, and both go to the reader's
                        // CheckPwd.
                        if (FendaRelFactory.Reasult == 1)
                        {
                            if (!theClass.CheckPwd(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确！";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "ExitCard":          // 关闭读卡器
                        if (FendaRelFactory.Reasult == 1)
                        {
                            if (!theClass.ExitCard(CardParm))
                            {
                                CardParm.RetCode = -1;
                            }
                            else
                            {
                                CardParm.RetCode = 0;
                                CardParm.Message = "读卡器关闭成功！";
                            }
                        }
                        else
                        {
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器设定不正确！";
                            CardParm.OutValule = "";
                        }
                        Rt = true;
                        break;
                    case "ExitSystem":          // 退出系统
                        if (FendaRelFactory.Reasult == 1)
                        {
                            // The reader is closed only when a reader class was resolved; the
                            // result of ExitCard is ignored.
                            theClass.ExitCard(CardParm);
                        }
                        Rt = true;
                        // Environment.Exit(0) ends the process, so the return log and the return
                        // below are never reached for ExitSystem.
                        Environment.Exit(0);
                        break;
                    case "CompatibleCard":          // 读卡器配置兼容升级
                        // CompatibleCard only rewrites the settings for ADV10 and returns true for
                        // every other version.
                        if (!CompatibleCard(CardParm))
                        {
                            // Rt stays false on this path, unlike the reader commands, which
                            // return true on failure.
                            CardParm.RetCode = -1;
                            CardParm.Message = "读卡器配置兼容升级失败！";
                            CardParm.OutValule = "";
                        }
                        else
                        {
                            Rt = true;
                            CardParm.RetCode = 0;
                        }
                        break;
                    case "BreakCard":          // 断电
                        if (FendaRelFactory.Reasult == 1)
                        {
                            // The result of BreakCard is ignored and RetCode is not set here, so
                            // it keeps whatever value it had when the call came in.
                            theClass.BreakCard(CardParm);
                        }
                        Rt = true;
                        break;
                    // 获取配置
                    case "GetCardSetup":
                        // Fills the IC and magnetic reader lists from FilterCardType and copies
                        // the stored settings into the *Set fields, so the caller sees the current
                        // configuration.
                        CardParm.OutICCscList = FilterCardType("IC");
                        CardParm.OutCKCscList = FilterCardType("CK");
                        CardParm.CscCardTypeSet = FendaRelCommon.KCFun.KCParm.CardType;
                        CardParm.CscSupSet = FendaRelCommon.KCFun.KCParm.CscSup;
                        CardParm.CscComSet = FendaRelCommon.KCFun.KCParm.CscCom;
                        CardParm.CscM1sectorSet = FendaRelCommon.KCFun.KCParm.CscM1sector;
                        CardParm.CscSupCKSet = FendaRelCommon.KCFun.KCParm.CscSupCK;
                        CardParm.CscComCKSet = FendaRelCommon.KCFun.KCParm.CscComCK;
                        CardParm.CscHeaderSet = FendaRelCommon.KCFun.KCParm.CscHeader;
                        CardParm.CscFooterSet = FendaRelCommon.KCFun.KCParm.CscFooter;
                        CardParm.CscRemovelenCKSet = FendaRelCommon.KCFun.KCParm.CscRemovelenCK;
                        Rt = true;
                        CardParm.RetCode = 0;
                        CardParm.Message = "获取读卡器配置成功！";
                        break;
                    // 设置配置
                    case "SetCardSetup":
                        // On failure SetupCard puts the full exception text in Message; this is
                        // the one reader-settings command where a failure also returns false.
                        if (SetupCard(CardParm))
                        {
                            Rt = true;
                            CardParm.RetCode = 0;
                            CardParm.Message = "设置读卡器配置成功！";
                        }
                        else
                        {
                            Rt = false;
                            CardParm.RetCode = -1;
                        }
                        break;
                    // 没有找到对应指令
                    default:
                        CardParm.RetCode = -1;
                        CardParm.Message = "没有找到对应指令！";
                        break;
                }

                // For ZHJ IC calls or for Origin "1" requests, two reader messages are rewritten
                // into caller-facing text. The KeyA failure also sets CheckKeyFlag to -1.
                if ((CardParm.ErpVersion == "ZHJ" && CardParm.CscType == "IC") || CardParm.Origin == "1")
                {
                    if (CardParm.Message == "校验客户密码KeyA失败！")
                    {
                        CardParm.CheckKeyFlag = -1;
                        CardParm.Message = "客户密码校验失败！";
                    }
                    else if (CardParm.Message == "设备初始化失败！")
                    {
                        CardParm.Message = "设备初始化失败,请核对读卡器或端口是否设置对！";
                    }
                }
            }



            // 返回的日志信息
            KmLog.WriteLog("返回:" + CardParm.Message + CardParm.OutValule);

            return Rt;    //结果处理,保存指令

        }


        /// <summary>
        /// Reduced entry that supports only InitCardTest. It skips the token check and password
        /// decryption, resolves the reader class on CardParm itself rather than in the shared
        /// settings, and closes the reader after the init attempt whichever way that went.
        /// </summary>
        public Boolean CallFuncCheck(FendaRelParm CardParm)
        {
            bool Rt = false;    // 调用是否成功返回值
            FendaRelClass theClass = null;    // FendaRelClass类

            // 入参的日志信息
            StringBuilder logtest = new StringBuilder();
            if (CardParm.CscType == "CK")
            {
                #region 切换磁卡调用
                logtest.Append(" 磁卡读卡器 = " + CardParm.CscSupCK);
                logtest.Append(" 磁卡端口 = " + CardParm.CscComCK);
                // The class name is cached on CardParm, so each parameter object does its own
                // lookup; the table searched is still the shared CscSupList.
                if (string.IsNullOrWhiteSpace(CardParm.CscSupClassCK) )
                {
                    foreach (DataRow dr in FendaRelCommon.KCFun.KCParm.CscSupList.Rows)
                    {
                        if (dr["CscSupName"].ToString() == CardParm.CscSupCK)
                        {
                            CardParm.CscSupClassCK = dr["CscSup"].ToString();
                            break;
                        }
                    }
                }
                // 调用读卡器
                theClass = FendaRelFactory.GetInstanceCK(CardParm.CscSupClassCK);
                #endregion
            }
            else
            {
                #region 切换IC调用
                logtest.Append(" IC读卡器 = " + CardParm.CscSup);
                logtest.Append(" IC端口 = " + CardParm.CscCom);
                logtest.Append(" IC扇区 = " + CardParm.CscM1sector.ToString());
                if (string.IsNullOrWhiteSpace(CardParm.CscSupClass) )
                {
                    foreach (DataRow dr in FendaRelCommon.KCFun.KCParm.CscSupList.Rows)
                    {
                        if (dr["CscSupName"].ToString() == CardParm.CscSup)
                        {
                            CardParm.CscSupClass = dr["CscSup"].ToString();
                            break;
                        }
                    }
                }
                // 调用读卡器
                theClass = FendaRelFactory.GetInstance(CardParm.CscSupClass);
                #endregion
            }

            KmLog.WriteLog(logtest.ToString());
            if (CardParm.ErpVersion == "ZY10" || CardParm.ErpVersion == "ADV10")
            {
                CardParm.ReadPlan = "1";
            }
            else
            {
                CardParm.ReadPlan = "0";
            }

            // Any OperType other than InitCardTest returns false with RetCode -1.
            switch (CardParm.OperType)
            {
                case "InitCardTest":          // 读卡检查
                    if (FendaRelFactory.Reasult == 1)
                    {
                        if (!theClass.InitCard(CardParm))
                        {
                            // ExitCard runs on both outcomes, so the test never leaves the reader
                            // open after InitCard was attempted.
                            theClass.ExitCard(CardParm);
                            CardParm.RetCode = -1;
                        }
                        else
                        {
                            theClass.ExitCard(CardParm);
                            CardParm.RetCode = 0;
                        }
                    }
                    else
                    {
                        CardParm.RetCode = -1;
                        CardParm.Message = "读卡器设定不正确";
                        CardParm.OutValule = "";
                    }
                    Rt = true;
                    break;
                // 没有找到对应指令
                default:
                    CardParm.RetCode = -1;
                    CardParm.Message = "没有找到对应指令！";
                    break;
            }

            // 返回的日志信息
            KmLog.WriteLog("返回:" + CardParm.Message);

            return Rt;    //结果处理,保存指令

        }

        #region 获得解密的6位密码
        /// <summary>
        /// Decrypts str with the native call that Origin selects, copies the result into a buffer
        /// one byte longer than the reported size, decodes it as UTF-8 and removes NUL characters.
        /// Blank input returns "" without calling native code.
        /// </summary>
        private string GetPwd(FendaRelParm CardParm, string str)
        {
            int pwdSize = 0;             // 密码长度
            if (string.IsNullOrWhiteSpace(str))
            {
                return "";
            }
            // 1解密数据
            IntPtr pwd;
            int rt = 0;
            if (CardParm.Origin == "1")
            {
                rt = DecStringCardStd(str, out pwd, out pwdSize);
            }
            else
            {
                rt = DecStringCard(str, out pwd, out pwdSize);
            }
            // 2提取指针中的值,长度保存为pwdSize
            Byte[] wpwdbyte = new byte[pwdSize + 1];
            StringCopy(wpwdbyte, wpwdbyte.Length, pwd, pwdSize);
            // The native buffer is released right after the copy; only the managed copy is read
            // from here on.
            FreeMemory(pwd);    // 释放对应的指针内存
            // 3将值转为需要的值 String
            string wpwd = "";
            wpwd = System.Text.Encoding.GetEncoding("utf-8").GetString(wpwdbyte).Replace("\0", "");

            KmIniFile kmi = new KmIniFile(FendaRelCommon.KCFun.KCParm.IniFileStr);
            // With DEVICE/TEST set to "1", logs the native return code, the encrypted input and
            // one asterisk per decrypted character; the decrypted text itself is not logged.
            if (kmi.ReadString("DEVICE", "TEST", "0") == "1")
            {
                KmLog.WriteLog("DecStringCard:返回值：" + rt.ToString());
                KmLog.WriteLog("wpwd:" + str);
                KmLog.WriteLog("wpwd:" + new string('*', wpwd.Length));
            }

            // The marker "NoPWD" is replaced by a fixed string of 'f' characters, so later checks
            // see a non-empty password.
            if (wpwd == "NoPWD")
            {
                wpwd = "ffffffffffffff";
            }
            return wpwd;

        }
        #endregion

        #region 获取客户安全密钥,将6位字符串转为对应的16进制，6位转为3位
        /// <summary>
        /// The result depends on the IC reader name CscSup. Readers not in these lists get the plain
        /// password back unchanged. Any conversion error is logged, and the plain password is
        /// returned.
        /// </summary>
        public string GetEnPassWord(FendaRelParm CardParm)
        {
            // Rt starts as the plain password from the shared settings, so a reader that matches
            // neither list, or an exception, returns that value unchanged.
            string Rt = FendaRelCommon.KCFun.KCParm.PassWord;
            string pwd = FendaRelCommon.KCFun.KCParm.PassWord;
            try
            {
                // Hex branch, only for ZY10 with one of three reader names. One name is in both
                // lists: with ZY10 it takes this branch, with any other version the decimal branch
                // below.
                if ((FendaRelCommon.KCFun.KCParm.CscSup == "深圳诚希&" || FendaRelCommon.KCFun.KCParm.CscSup == "明华诚希&" || FendaRelCommon.KCFun.KCParm.CscSup == "明华奥汉(4GPOS)&") && FendaRelCommon.KCFun.KCParm.ErpVersion == "ZY10")
                {
                    // The password is parsed as hex, so one that is not hex digits throws and falls
                    // into the catch.
                    if (pwd.Length == 6 && Convert.ToInt64(pwd, 16) >= Convert.ToInt64("000000", 16) && Convert.ToInt64(pwd, 16) <= Convert.ToInt64("ffffff", 16))
                    {
                        // 将ASCII数据转为16进制
                        byte[] hex = new byte[3];
                        // Each of the three bytes that asc_hex writes into hex becomes one char
                        // with that numeric value, so the key is three characters; any six hex
                        // digits pass the range check.
                        asc_hex(Encoding.UTF8.GetBytes(pwd), hex, 3);
                        Rt = ((char)hex[0]).ToString() + ((char)hex[1]).ToString() + ((char)hex[2]).ToString();

                    }
                    else
                    {
                        Rt = "";
                    }
                }
                // 6位数字时每2位转为一个字符后拼接,否则为空
                else if ((FendaRelCommon.KCFun.KCParm.CscSup == "明华奥汉&" || FendaRelCommon.KCFun.KCParm.CscSup == "明华奥汉(托力多)&") || FendaRelCommon.KCFun.KCParm.CscSup == "明华奥汉(4428)&" || FendaRelCommon.KCFun.KCParm.CscSup == "深圳诚希&" || FendaRelCommon.KCFun.KCParm.CscSup == "赛格麦柯&" || FendaRelCommon.KCFun.KCParm.CscSup == "德生科技&" || FendaRelCommon.KCFun.KCParm.CscSup == "DIY-POS KB-P95&" || FendaRelCommon.KCFun.KCParm.CscSup == "高立开元&" || FendaRelCommon.KCFun.KCParm.CscSup == "明华KRD-EB-MEM&"  )
                {

                    // Decimal branch: the six digits are read as three two-digit numbers, and each
                    // becomes the char with that code. "123456" gives codes 12, 34 and 56, that is
                    // a control char, '"' and '8'. A value below 010101, such as "000100" (100),
                    // gives "". Non-digits throw into the catch.
                    if (pwd.Length == 6 && Convert.ToInt64(pwd) >= Convert.ToInt64("010101") && Convert.ToInt64(pwd) <= Convert.ToInt64("999999"))
                    {
                        Char[] ch = { Convert.ToChar(Convert.ToInt32(pwd.Substring(0, 2))), Convert.ToChar(Convert.ToInt32(pwd.Substring(2, 2))), Convert.ToChar(Convert.ToInt32(pwd.Substring(4, 2))) };
                        Rt = ch[0].ToString() + ch[1].ToString() + ch[2].ToString();
                    }
                    else
                    {
                        Rt = "";
                    }
                }

            }
            catch (Exception ee)
            {
                // The exception is logged and swallowed; Rt is only reassigned after a conversion
                // finishes, so here it still holds the plain password.
                KmLog.WriteLog("GetEnPassWord:异常返回值：" + ee.ToString());
            }
            return Rt;
        }
        #endregion

        #region 验证通信是否有效
        /// <summary>
        /// Decrypts PDChek like GetPwd and expects the text "&lt;ErpVersion&gt;2022@&lt;time&gt;".
        /// With ErpVersion "ZY10", the part before the first '@' must equal "ZY102022". The time
        /// after it plus 60 seconds must not be earlier than now, so older tokens fail and future
        /// times pass. Each failure sets RetCode -1 and its own Message.
        /// </summary>
        private bool CheckValid(FendaRelParm CardParm)
        {
            int pwdSize = 0;             // 密码长度
            if (string.IsNullOrWhiteSpace(CardParm.PDChek))
            {
                CardParm.RetCode = -1;
                CardParm.Message = "无效的请求！";
                return false;
            }
            // 1解密数据
            IntPtr pwd;
            if (CardParm.Origin == "1")
            {
                DecStringCardStd(CardParm.PDChek, out pwd, out pwdSize);
            }
            else
            {
                DecStringCard(CardParm.PDChek, out pwd, out pwdSize);
            }
            // 2提取指针中的值,长度保存为pwdSize
            Byte[] wpwdbyte = new byte[pwdSize + 1];
            StringCopy(wpwdbyte, wpwdbyte.Length, pwd, pwdSize);
            FreeMemory(pwd);    // 释放对应的指针内存
            // 3将值转为需要的值 String
            string wpwd = "";
            wpwd = System.Text.Encoding.GetEncoding("utf-8").GetString(wpwdbyte).Replace("\0", "");

            int indexString = wpwd.IndexOf('@');
            if (indexString >= 0)
            {
                if (CardParm.ErpVersion + "2022" != wpwd.Substring(0, indexString))
                {
                    CardParm.RetCode = -1;
                    CardParm.Message = "验签失败！";
                    return false;
                }
                // Convert.ToDateTime throws on text it cannot parse, and neither this method nor
                // CallFunc catches that exception.
                if (Convert.ToDateTime(wpwd.Substring(indexString + 1)).AddSeconds(60) < DateTime.Now.ToLocalTime())
                {
                    CardParm.RetCode = -1;
                    CardParm.Message = "无效的请求,请求已超时！";
                    return false;
                }
            }
            else
            {
                CardParm.RetCode = -1;
                CardParm.Message = "无效的请求格式！";
                return false;
            }

            return true;
        }
        #endregion

        #region 切换读卡器设置
        /// <summary>
        /// 切换读卡器设置
        /// </summary>
        /// <returns></returns>
        public bool CompatibleCard(FendaRelParm CardParm)
        {
            // The two reader names come from CardParm, while port, sector, header, footer and
            // strip length come from the *Set fields of the shared settings.
            string CscSup = CardParm.CscSupSet;
            string CscSupCK = CardParm.CscSupCKSet;
            string toFile = "NONE";
            if (CardParm.ErpVersion == "ADV10")
            {
                #region 结果解析
                // Blank, "NONE" and "无" all become "无". A listed IC name gains "&", so "X" becomes
                // "X&"; unlisted names are kept as given.
                if (!String.IsNullOrWhiteSpace(CscSup) && CscSup != "NONE" && CscSup != "无")
                {
                    // A)  带有端口或者N扇区,需要加&以便区分其它的
                    if (CscSup == "明华奥汉HRF-35LT" || CscSup == "明华URF-R330" || CscSup == "明华M1射频卡" || CscSup == "明华奥汉URF-35" || CscSup == "明华智能URF-35H-MEM" || CscSup == "明华智能URF-35H-MEM" || CscSup == "明华M1-U010" || CscSup == "明华奥汉(4428)" || CscSup == "YLE-280系列M1读写器" || CscSup == "明华M1-U100" || CscSup == "明华奥汉" || CscSup == "明华M2-U010" || CscSup == "高立开元" || CscSup == "德卡剑龙D8" || CscSup == "明泰M1卡系列"  )
                    {
                        CscSup = CscSup + "&";
                    }
                }
                else
                {
                    CscSup = "无";
                }

                if (!String.IsNullOrWhiteSpace(CscSupCK) && CscSupCK != "NONE" && CscSupCK != "无")
                {
                    // 磁卡设备,需要加CK&,明文
                    if (CscSupCK == "HCE-300磁卡" || CscSupCK == "SJE系列磁卡" || CscSupCK == "LK-602磁卡" || CscSupCK == "HCE-323磁卡")
                    {
                        // Listed magnetic names gain "CK&", the marker FilterCardType uses to tell
                        // magnetic readers from IC readers.
                        CscSupCK = CscSupCK + "CK&"; //明文
                    }
                }
                else
                {
                    CscSupCK = "无";
                }
                // toFile records which card kinds are configured: both, IC only or magnetic only;
                // with neither set it stays "NONE".
                if (!String.IsNullOrWhiteSpace(CscSup) && CscSup != "NONE" && CscSup != "无" && !String.IsNullOrWhiteSpace(CscSupCK) && CscSupCK != "NONE" && CscSupCK != "无")
                {
                    toFile = "IC卡[IC]+磁卡[MAG]";
                }
                else if (!String.IsNullOrWhiteSpace(CscSup) && CscSup != "NONE" && CscSup != "无")
                {
                    toFile = "IC卡[IC]";
                }
                else if (!String.IsNullOrWhiteSpace(CscSupCK) && CscSupCK != "NONE" && CscSupCK != "无")
                {
                    toFile = "磁卡[MAG]";
                }
                #endregion
                if (string.IsNullOrWhiteSpace(FendaRelCommon.KCFun.KCParm.CscRemovelenCKSet))
                {
                    // A blank strip length is stored as "0" in both the shared settings and the
                    // INI.
                    FendaRelCommon.KCFun.KCParm.CscRemovelenCKSet = "0";
                }
                #region 写入ini文件,记录每次改动后的数值
                // The in-memory settings and the INI keys receive the same values, with the
                // converted names used in both places.
                KmIniFile kmi = new KmIniFile(FendaRelCommon.KCFun.KCParm.IniFileStr);
                FendaRelCommon.KCFun.KCParm.CardType = toFile;
                FendaRelCommon.KCFun.KCParm.CscSup = CscSup;
                FendaRelCommon.KCFun.KCParm.CscCom = FendaRelCommon.KCFun.KCParm.CscComSet;
                FendaRelCommon.KCFun.KCParm.CscM1sector = FendaRelCommon.KCFun.KCParm.CscM1sectorSet;
                FendaRelCommon.KCFun.KCParm.CscHeader = FendaRelCommon.KCFun.KCParm.CscHeaderSet;
                FendaRelCommon.KCFun.KCParm.CscFooter = FendaRelCommon.KCFun.KCParm.CscFooterSet;
                FendaRelCommon.KCFun.KCParm.CscSupCK = CscSupCK;
                FendaRelCommon.KCFun.KCParm.CscComCK = FendaRelCommon.KCFun.KCParm.CscComCKSet;
                FendaRelCommon.KCFun.KCParm.CscRemovelenCK = FendaRelCommon.KCFun.KCParm.CscRemovelenCKSet;
                kmi.IniWriteValue("DEVICE", "CardType", toFile);
                kmi.IniWriteValue("DEVICE", "CscSup", CscSup);
                kmi.IniWriteValue("DEVICE", "CscCom", FendaRelCommon.KCFun.KCParm.CscComSet);
                kmi.IniWriteValue("DEVICE", "CscM1sector", FendaRelCommon.KCFun.KCParm.CscM1sectorSet.ToString());
                kmi.IniWriteValue("DEVICE", "CscHeader", FendaRelCommon.KCFun.KCParm.CscHeaderSet);
                kmi.IniWriteValue("DEVICE", "CscFooter", FendaRelCommon.KCFun.KCParm.CscFooterSet);
                kmi.IniWriteValue("DEVICE", "CscSupCK", CscSupCK);
                kmi.IniWriteValue("DEVICE", "CscComCK", FendaRelCommon.KCFun.KCParm.CscComCKSet);
                kmi.IniWriteValue("DEVICE", "CscRemovelen", FendaRelCommon.KCFun.KCParm.CscRemovelenCKSet);
                #endregion
                // CscRead is taken from the reader-table row of the IC name, or of the magnetic
                // name when no IC reader is set. It stays "0" when the table is empty or no row
                // matches.
                string CscRead = "0";
                DataTable dt = FendaRelFactory.GetCardTypeTable();
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (CscSup != "无")
                    {
                        // Single quotes are doubled for the DataTable filter syntax, so the name
                        // a'b is searched as 'a''b' and cannot end the literal early.
                        DataRow[] _dr = dt.Select("CscSupName = '" + CscSup.Replace("'", "''") + "'");
                        if (_dr.Length > 0)
                        {
                            CscRead = _dr[0]["CscRead"].ToString();
                        }
                    }
                    else if (CscSupCK != "无")
                    {
                        DataRow[] _dr = dt.Select("CscSupName = '" + CscSupCK.Replace("'", "''") + "'");
                        if (_dr.Length > 0)
                        {
                            CscRead = _dr[0]["CscRead"].ToString();
                        }
                    }
                    else
                    {
                        CscRead = "0";
                    }
                }

                kmi.IniWriteValue("DEVICE", "CscRead", CscRead);
            }

            return true;

        }
        #endregion

        #region 处理读卡器切换默认转换密码
        /// <summary>
        /// 处理读卡器切换默认转换密码
        /// </summary>
        /// <param name="CardParm"></param>
        public void DealChangePW(FendaRelParm CardParm)
        {
            try
            {
                #region 切换读卡器转换密码设置
                if (CardParm.ChangePassWordSet == "" || CardParm.ChangePassWordSet == null)
                {
                    if (CardParm.ChangePosName == "泰格")
                    {
                        CardParm.ChangePassWordByte = new byte[] { 0xff, 0xee, 0xdd, 0xff, 0xee, 0xdd };
                        KmLog.WriteLog("切换设置: 0xff, 0xee, 0xdd, 0xff, 0xee, 0xdd ");
                    }
                    else  // 思迅 易佳 佳为 博优 百威 超赢 赢通
                    {
                        CardParm.ChangePassWordByte = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                        KmLog.WriteLog("切换设置: 0xff, 0xff, 0xff, 0xff, 0xff, 0xff");
                    }
                }
                else
                {
                    if ( CardParm.ChangePosName == "思迅" || CardParm.ChangePosName == "易佳" || CardParm.ChangePosName == "博优" || CardParm.ChangePosName == "百威" || CardParm.ChangePosName == "超赢" || CardParm.ChangePosName == "嬴通" || CardParm.ChangePosName == "爱宝")
                    {
                        CardParm.ChangePassWord = CardParm.ChangePassWordSet;
                        if (CardParm.ChangePassWord.Length > 6)
                        {
                            // Text form: the first six characters become ASCII bytes, so "1234567"
                            // gives the bytes of "123456"; shorter strings give fewer bytes.
                            CardParm.ChangePassWordByte = Encoding.ASCII.GetBytes(CardParm.ChangePassWord.Substring(0, 6));
                        }
                        else
                        {
                            CardParm.ChangePassWordByte = Encoding.ASCII.GetBytes(CardParm.ChangePassWord);
                        }
                    }
                    else if (CardParm.ChangePosName == "佳为" || CardParm.ChangePosName == "泰格") 
                    {
                        CardParm.ChangePassWord = CardParm.ChangePassWordSet;
                        // List form: each comma-separated value becomes one char through
                        // KmConverHelper.StrToInt, at most six of them. The appended comma leaves
                        // an empty last element, so "1,2,3" splits into four elements and the
                        // empty one is converted too.
                        string[] strAraay = (CardParm.ChangePassWord + ",").Split(',');
                        StringBuilder SbChangePassWord = new StringBuilder();
                        for (int ai = 0; ai < strAraay.Length; ai++)
                        {
                            if (ai < 6)
                            {
                                SbChangePassWord.Append((char)KmConverHelper.StrToInt(strAraay[ai]));
                            }
                        }
                        // ISO-8859-1 maps each char with code 0 to 255 to exactly one byte of that
                        // value, so the numbers pass through unchanged.
                        CardParm.ChangePassWordByte = Encoding.GetEncoding("ISO-8859-1").GetBytes(SbChangePassWord.ToString());
                    }
                }

                if (string.IsNullOrWhiteSpace(CardParm.ChangePassWord))
                {
                    // ChangePassWord is only assigned when a ChangePassWordSet exists; this turns
                    // a null or blank value into "".
                    CardParm.ChangePassWord = "";
                }
                #endregion
            }
            catch (Exception ex)
            {
                KmLog.WriteLog("友商取转换密码异常:" + ex.Message);
            }
        }
        #endregion

        #region 检查客户密码是否为空
        /// <summary>
        /// Returns true, meaning the caller must stop, only for ErpVersion "YF" with IC cards on a
        /// command that uses the password, when the decrypted password is blank. It then sets
        /// RetCode -1 and logs the message. Every other case returns false and changes nothing.
        /// </summary>
        public bool CheckPwdEmpy(FendaRelParm CardParm)
        {
            bool rt = false;
            if (CardParm.ErpVersion == "YF" && CardParm.CscType == "IC" && (CardParm.OperType == "InitCard" || CardParm.OperType == "ReadCard" || CardParm.OperType == "WriteCard" || CardParm.OperType == "RestCard" || CardParm.OperType == "PasswordCard" || CardParm.OperType == "SendCard" || CardParm.OperType == "CheckPwd"))
            {
                if (string.IsNullOrWhiteSpace(CardParm.PassWord))
                {
                    CardParm.RetCode = -1;
                    CardParm.Message = "操作失败，当前客户密码为空，请先核对！";
                    rt = true;
                    KmLog.WriteLog("返回:" + CardParm.Message);
                }
                else
                {
                    rt = false;
                }
            }
            else
            {
                rt = false;
            }

            return rt;
        }
        #endregion 

        #region 过滤读卡器
        /// <summary>
        /// Builds the reader names offered for SupType "IC" or "CK" from the reader table. It first
        /// removes names listed in the INI FilterType and, for ZHJ, every name outside an allowed
        /// set. The filtered table is also kept in DtCardType.
        /// </summary>
        public List<CscType> FilterCardType(string SupType)
        {
            List<CscType> listCscType = new List<CscType>();
            KmIniFile tordavex = new KmIniFile(FendaRelCommon.KCFun.KCParm.IniFileStr);
            // FilterType is split on ';' and only entries containing '@' count; the text after the
            // first '@' names the row to remove. "a@NameA;b@NameB" drops NameA and NameB, and a
            // missing key removes nothing.
            string[] fType = tordavex.ReadString("DEVICE", "FilterType", "").Split(';');
            DtCardType = FendaRelFactory.GetCardTypeTable();
            for (int i = 0; i < fType.Count(); i++)
            {
                if (fType[i].ToString().Contains('@'))
                {
                    string[] strs = fType[i].Split('@');
                    foreach (DataRow dRow in DtCardType.Rows)
                    {
                        if (dRow["CscSupName"].ToString() == strs[1].ToString())
                        {
                            // Removing a row changes the collection being enumerated, so the loop
                            // breaks at once; only the first row with that name is removed for
                            // each entry.
                            DtCardType.Rows.Remove(dRow);
                            break;
                        }
                    }
                }
            }

            // 如果是ZHJ的版本,直接进行过滤,只拿需要的接口来处理
            if (FendaRelCommon.KCFun.KCParm.ErpVersion == "ZHJ")
            {
                if (SupType == "CK")
                {
                    // Counting down keeps RemoveAt from shifting rows that have not been visited
                    // yet.
                    for (int i = DtCardType.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr = DtCardType.Rows[i];
                        // For CK, only two magnetic names survive among the "CK&" rows; IC rows
                        // are left in place here and dropped by the final loop.
                        if (dr["CscSupName"].ToString() != "SJE系列磁卡CK&" && dr["CscSupName"].ToString() != "EFO-600磁卡CK&" && dr["CscSupName"].ToString() != "无" && dr["CscSupName"].ToString().Contains("CK&"))
                        {
                            DtCardType.Rows.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    for (int i = DtCardType.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr = DtCardType.Rows[i];
                        // For IC, non-magnetic rows outside the allowed list are removed; "CK&"
                        // rows stay here and are dropped by the final loop.
                        if (dr["CscSupName"].ToString() != "明华URF-R330&" && dr["CscSupName"].ToString() != "明华M1-U010&" && dr["CscSupName"].ToString() != "明华KRD-EB-MEM&" && dr["CscSupName"].ToString() != "明华M1-U100&" && dr["CscSupName"].ToString() != "YLE-280系列M1读写器&" && dr["CscSupName"].ToString() != "明华RF-EYE-R010&" && dr["CscSupName"].ToString() != "明华URF-R330&" && dr["CscSupName"].ToString() != "无" && dr["CscSupName"].ToString() != "明华奥汉HRF-35LT&" && dr["CscSupName"].ToString() != "明泰M1卡系列" && dr["CscSupName"].ToString() != "明泰接触式(4428)&" && !dr["CscSupName"].ToString().Contains("CK&") )
                        {
                            DtCardType.Rows.RemoveAt(i);
                        }
                    }

                }
            }

            foreach (DataRow dr in DtCardType.Rows)
            {
                // && binds tighter than ||, so a row is kept when it is a "CK&" row for CK, a
                // non-"CK&" row for IC, or is named "无" for either. Any other SupType yields only
                // "无".
                if (dr["CscSupName"].ToString().Contains("CK&") && SupType == "CK" || (!dr["CscSupName"].ToString().Contains("CK&") && SupType == "IC" || dr["CscSupName"].ToString()=="无") )
                {
                    CscType list = new CscType();
                    list.CscName = dr["CscSupName"].ToString();
                    listCscType.Add(list);
                }
            }
            return listCscType;
        }
        #endregion 


        #region 读卡配置ini文件的设置
        /// <summary>
        /// 读卡配置ini文件的设置
        /// </summary>
        public bool SetupCard(FendaRelParm CardParm)
        {
            // Runs before the try, so it takes effect even when one of the writes below fails.
            FendaRelFactory.ClearClass();     // 清除以前实例
            try
            {
                #region 写入ini文件
                #region 写入ini文件,记录每次改动后的数值
                FendaRelCommon.KCFun.KCParm.CardType = CardParm.CscCardTypeSet;
                FendaRelCommon.KCFun.KCParm.CscSup = CardParm.CscSupSet;
                FendaRelCommon.KCFun.KCParm.CscCom = CardParm.CscComSet;
                FendaRelCommon.KCFun.KCParm.CscM1sector = CardParm.CscM1sectorSet;
                FendaRelCommon.KCFun.KCParm.CscSupCK = CardParm.CscSupCKSet;
                FendaRelCommon.KCFun.KCParm.CscComCK = CardParm.CscComCKSet;
                FendaRelCommon.KCFun.KCParm.CscHeader = CardParm.CscHeaderSet;
                FendaRelCommon.KCFun.KCParm.CscFooter = CardParm.CscFooterSet;
                FendaRelCommon.KCFun.KCParm.CscRemovelenCK = CardParm.CscRemovelenCKSet;

                KmIniFile kmi = new KmIniFile(FendaRelCommon.KCFun.KCParm.IniFileStr);
                kmi.IniWriteValue("DEVICE", "CardType", FendaRelCommon.KCFun.KCParm.CardType);
                kmi.IniWriteValue("DEVICE", "CscSup", FendaRelCommon.KCFun.KCParm.CscSup);
                kmi.IniWriteValue("DEVICE", "CscCom", FendaRelCommon.KCFun.KCParm.CscCom);
                kmi.IniWriteValue("DEVICE", "CscM1sector", FendaRelCommon.KCFun.KCParm.CscM1sector.ToString());
                kmi.IniWriteValue("DEVICE", "CscHeader", FendaRelCommon.KCFun.KCParm.CscHeader);
                kmi.IniWriteValue("DEVICE", "CscFooter", FendaRelCommon.KCFun.KCParm.CscFooter);
                kmi.IniWriteValue("DEVICE", "CscSupCK", FendaRelCommon.KCFun.KCParm.CscSupCK);
                kmi.IniWriteValue("DEVICE", "CscComCK", FendaRelCommon.KCFun.KCParm.CscComCK);
                kmi.IniWriteValue("DEVICE", "CscRemovelen", FendaRelCommon.KCFun.KCParm.CscRemovelenCK);
                // CscRead is written as "0" first and overwritten below, so if the table lookup
                // throws, the file is left holding "0".
                kmi.IniWriteValue("DEVICE", "CscRead", "0");                        // 默认的值 为0
                string CscSup = FendaRelCommon.KCFun.KCParm.CscSup;
                string CscSupCK = FendaRelCommon.KCFun.KCParm.CscSupCK;
                string CscRead = "0";
                DataTable dt = FendaRelFactory.GetCardTypeTable();
                if (dt != null && dt.Rows.Count > 0) 
                {
                    if (CscSup != "无")
                    {
                        // The ?? "" keeps Replace from running on a null name. The lookup prefers
                        // the IC name and falls back to the magnetic one, and quotes are doubled
                        // as in CompatibleCard.
                        DataRow[] _dr = dt.Select("CscSupName = '" + (CscSup ?? "").Replace("'", "''") + "'");
                        if (_dr.Length > 0)
                        {
                            CscRead = _dr[0]["CscRead"].ToString();
                        }
                    }
                    else if (CscSupCK != "无")
                    {
                        DataRow[] _dr = dt.Select("CscSupName = '" + (CscSupCK ?? "").Replace("'", "''") + "'");
                        if (_dr.Length > 0)
                        {
                            CscRead = _dr[0]["CscRead"].ToString();
                        }
                    }
                    else
                    {
                        CscRead = "0";
                    }
                }
                kmi.IniWriteValue("DEVICE", "CscRead", CscRead);
                #endregion

                #endregion
            }
            catch (System.Exception ex)
            {
                CardParm.Message = ex.ToString();
                return false;
            }
            return true;
        }
        #endregion
    }

}
