using System;
using System.Xml;
using System.Xml.Serialization;


namespace midevel.EasImport
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://app.gl.fi.eas.kingdee.com")]
    public class WSWSAssistBalance : WSBean
    {
        private string accountNumberField;

        private string asstActName1Field;

        private string asstActName2Field;

        private string asstActName3Field;

        private string asstActName4Field;

        private string asstActName5Field;

        private string asstActName6Field;

        private string asstActName7Field;

        private string asstActName8Field;

        private string asstActNumber1Field;

        private string asstActNumber2Field;

        private string asstActNumber3Field;

        private string asstActNumber4Field;

        private string asstActNumber5Field;

        private string asstActNumber6Field;

        private string asstActNumber7Field;

        private string asstActNumber8Field;

        private string asstActType1Field;

        private string asstActType2Field;

        private string asstActType3Field;

        private string asstActType4Field;

        private string asstActType5Field;

        private string asstActType6Field;

        private string asstActType7Field;

        private string asstActType8Field;

        private int balTypeField;

        private double beginBalanceForField;

        private double beginBalanceLocalField;

        private double beginBalanceRptField;

        private double beginQtyField;

        private double creditForField;

        private double creditLocalField;

        private double creditQtyField;

        private double creditRptField;

        private string currencyNumberField;

        private double debitForField;

        private double debitLocalField;

        private double debitQtyField;

        private double debitRptField;

        private double endBalanceForField;

        private double endBalanceLocalField;

        private double endBalanceRptField;

        private double endQtyField;

        private double monthPnLForField;

        private double monthPnLLocalField;

        private double monthPnLRptField;

        private string orgUnitNumberField;

        private int periodNumberField;

        private int periodYearField;

        private double yearCreditForField;

        private double yearCreditLocalField;

        private double yearCreditQtyField;

        private double yearCreditRptField;

        private double yearDebitForField;

        private double yearDebitLocalField;

        private double yearDebitQtyField;

        private double yearDebitRptField;

        private double yearPnLForField;

        private double yearPnLLocalField;

        private double yearPnLRptField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string accountNumber
        {
            get
            {
                return this.accountNumberField;
            }
            set
            {
                this.accountNumberField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName1
        {
            get
            {
                return this.asstActName1Field;
            }
            set
            {
                this.asstActName1Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName2
        {
            get
            {
                return this.asstActName2Field;
            }
            set
            {
                this.asstActName2Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName3
        {
            get
            {
                return this.asstActName3Field;
            }
            set
            {
                this.asstActName3Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName4
        {
            get
            {
                return this.asstActName4Field;
            }
            set
            {
                this.asstActName4Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName5
        {
            get
            {
                return this.asstActName5Field;
            }
            set
            {
                this.asstActName5Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName6
        {
            get
            {
                return this.asstActName6Field;
            }
            set
            {
                this.asstActName6Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName7
        {
            get
            {
                return this.asstActName7Field;
            }
            set
            {
                this.asstActName7Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActName8
        {
            get
            {
                return this.asstActName8Field;
            }
            set
            {
                this.asstActName8Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber1
        {
            get
            {
                return this.asstActNumber1Field;
            }
            set
            {
                this.asstActNumber1Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber2
        {
            get
            {
                return this.asstActNumber2Field;
            }
            set
            {
                this.asstActNumber2Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber3
        {
            get
            {
                return this.asstActNumber3Field;
            }
            set
            {
                this.asstActNumber3Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber4
        {
            get
            {
                return this.asstActNumber4Field;
            }
            set
            {
                this.asstActNumber4Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber5
        {
            get
            {
                return this.asstActNumber5Field;
            }
            set
            {
                this.asstActNumber5Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber6
        {
            get
            {
                return this.asstActNumber6Field;
            }
            set
            {
                this.asstActNumber6Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber7
        {
            get
            {
                return this.asstActNumber7Field;
            }
            set
            {
                this.asstActNumber7Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActNumber8
        {
            get
            {
                return this.asstActNumber8Field;
            }
            set
            {
                this.asstActNumber8Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType1
        {
            get
            {
                return this.asstActType1Field;
            }
            set
            {
                this.asstActType1Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType2
        {
            get
            {
                return this.asstActType2Field;
            }
            set
            {
                this.asstActType2Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType3
        {
            get
            {
                return this.asstActType3Field;
            }
            set
            {
                this.asstActType3Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType4
        {
            get
            {
                return this.asstActType4Field;
            }
            set
            {
                this.asstActType4Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType5
        {
            get
            {
                return this.asstActType5Field;
            }
            set
            {
                this.asstActType5Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType6
        {
            get
            {
                return this.asstActType6Field;
            }
            set
            {
                this.asstActType6Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType7
        {
            get
            {
                return this.asstActType7Field;
            }
            set
            {
                this.asstActType7Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string asstActType8
        {
            get
            {
                return this.asstActType8Field;
            }
            set
            {
                this.asstActType8Field = value;
            }
        }

        public int balType
        {
            get
            {
                return this.balTypeField;
            }
            set
            {
                this.balTypeField = value;
            }
        }

        public double beginBalanceFor
        {
            get
            {
                return this.beginBalanceForField;
            }
            set
            {
                this.beginBalanceForField = value;
            }
        }

        public double beginBalanceLocal
        {
            get
            {
                return this.beginBalanceLocalField;
            }
            set
            {
                this.beginBalanceLocalField = value;
            }
        }

        public double beginBalanceRpt
        {
            get
            {
                return this.beginBalanceRptField;
            }
            set
            {
                this.beginBalanceRptField = value;
            }
        }

        public double beginQty
        {
            get
            {
                return this.beginQtyField;
            }
            set
            {
                this.beginQtyField = value;
            }
        }

        public double creditFor
        {
            get
            {
                return this.creditForField;
            }
            set
            {
                this.creditForField = value;
            }
        }

        public double creditLocal
        {
            get
            {
                return this.creditLocalField;
            }
            set
            {
                this.creditLocalField = value;
            }
        }

        public double creditQty
        {
            get
            {
                return this.creditQtyField;
            }
            set
            {
                this.creditQtyField = value;
            }
        }

        public double creditRpt
        {
            get
            {
                return this.creditRptField;
            }
            set
            {
                this.creditRptField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string currencyNumber
        {
            get
            {
                return this.currencyNumberField;
            }
            set
            {
                this.currencyNumberField = value;
            }
        }

        public double debitFor
        {
            get
            {
                return this.debitForField;
            }
            set
            {
                this.debitForField = value;
            }
        }

        public double debitLocal
        {
            get
            {
                return this.debitLocalField;
            }
            set
            {
                this.debitLocalField = value;
            }
        }

        public double debitQty
        {
            get
            {
                return this.debitQtyField;
            }
            set
            {
                this.debitQtyField = value;
            }
        }

        public double debitRpt
        {
            get
            {
                return this.debitRptField;
            }
            set
            {
                this.debitRptField = value;
            }
        }

        public double endBalanceFor
        {
            get
            {
                return this.endBalanceForField;
            }
            set
            {
                this.endBalanceForField = value;
            }
        }

        public double endBalanceLocal
        {
            get
            {
                return this.endBalanceLocalField;
            }
            set
            {
                this.endBalanceLocalField = value;
            }
        }

        public double endBalanceRpt
        {
            get
            {
                return this.endBalanceRptField;
            }
            set
            {
                this.endBalanceRptField = value;
            }
        }

        public double endQty
        {
            get
            {
                return this.endQtyField;
            }
            set
            {
                this.endQtyField = value;
            }
        }

        public double monthPnLFor
        {
            get
            {
                return this.monthPnLForField;
            }
            set
            {
                this.monthPnLForField = value;
            }
        }

        public double monthPnLLocal
        {
            get
            {
                return this.monthPnLLocalField;
            }
            set
            {
                this.monthPnLLocalField = value;
            }
        }

        public double monthPnLRpt
        {
            get
            {
                return this.monthPnLRptField;
            }
            set
            {
                this.monthPnLRptField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orgUnitNumber
        {
            get
            {
                return this.orgUnitNumberField;
            }
            set
            {
                this.orgUnitNumberField = value;
            }
        }

        public int periodNumber
        {
            get
            {
                return this.periodNumberField;
            }
            set
            {
                this.periodNumberField = value;
            }
        }

        public int periodYear
        {
            get
            {
                return this.periodYearField;
            }
            set
            {
                this.periodYearField = value;
            }
        }

        public double yearCreditFor
        {
            get
            {
                return this.yearCreditForField;
            }
            set
            {
                this.yearCreditForField = value;
            }
        }

        public double yearCreditLocal
        {
            get
            {
                return this.yearCreditLocalField;
            }
            set
            {
                this.yearCreditLocalField = value;
            }
        }

        public double yearCreditQty
        {
            get
            {
                return this.yearCreditQtyField;
            }
            set
            {
                this.yearCreditQtyField = value;
            }
        }

        public double yearCreditRpt
        {
            get
            {
                return this.yearCreditRptField;
            }
            set
            {
                this.yearCreditRptField = value;
            }
        }

        public double yearDebitFor
        {
            get
            {
                return this.yearDebitForField;
            }
            set
            {
                this.yearDebitForField = value;
            }
        }

        public double yearDebitLocal
        {
            get
            {
                return this.yearDebitLocalField;
            }
            set
            {
                this.yearDebitLocalField = value;
            }
        }

        public double yearDebitQty
        {
            get
            {
                return this.yearDebitQtyField;
            }
            set
            {
                this.yearDebitQtyField = value;
            }
        }

        public double yearDebitRpt
        {
            get
            {
                return this.yearDebitRptField;
            }
            set
            {
                this.yearDebitRptField = value;
            }
        }

        public double yearPnLFor
        {
            get
            {
                return this.yearPnLForField;
            }
            set
            {
                this.yearPnLForField = value;
            }
        }

        public double yearPnLLocal
        {
            get
            {
                return this.yearPnLLocalField;
            }
            set
            {
                this.yearPnLLocalField = value;
            }
        }

        public double yearPnLRpt
        {
            get
            {
                return this.yearPnLRptField;
            }
            set
            {
                this.yearPnLRptField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://app.gl.fi.eas.kingdee.com")]
    public class WSWSAccountBalance : WSBean
    {
        private string accountNumberField;

        private int balTypeField;

        private double beginBalanceForField;

        private double beginBalanceLocalField;

        private double beginBalanceRptField;

        private double beginQtyField;

        private double creditForField;

        private double creditLocalField;

        private double creditQtyField;

        private double creditRptField;

        private string currencyNumberField;

        private double debitForField;

        private double debitLocalField;

        private double debitQtyField;

        private double debitRptField;

        private double endBalanceForField;

        private double endBalanceLocalField;

        private double endBalanceRptField;

        private double endQtyField;

        private double monthPnLForField;

        private double monthPnLLocalField;

        private double monthPnLRptField;

        private string orgUnitNumberField;

        private int periodNumberField;

        private int periodYearField;

        private double yearCreditForField;

        private double yearCreditLocalField;

        private double yearCreditQtyField;

        private double yearCreditRptField;

        private double yearDebitForField;

        private double yearDebitLocalField;

        private double yearDebitQtyField;

        private double yearDebitRptField;

        private double yearPnLForField;

        private double yearPnLLocalField;

        private double yearPnLRptField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string accountNumber
        {
            get
            {
                return this.accountNumberField;
            }
            set
            {
                this.accountNumberField = value;
            }
        }

        public int balType
        {
            get
            {
                return this.balTypeField;
            }
            set
            {
                this.balTypeField = value;
            }
        }

        public double beginBalanceFor
        {
            get
            {
                return this.beginBalanceForField;
            }
            set
            {
                this.beginBalanceForField = value;
            }
        }

        public double beginBalanceLocal
        {
            get
            {
                return this.beginBalanceLocalField;
            }
            set
            {
                this.beginBalanceLocalField = value;
            }
        }

        public double beginBalanceRpt
        {
            get
            {
                return this.beginBalanceRptField;
            }
            set
            {
                this.beginBalanceRptField = value;
            }
        }

        public double beginQty
        {
            get
            {
                return this.beginQtyField;
            }
            set
            {
                this.beginQtyField = value;
            }
        }

        public double creditFor
        {
            get
            {
                return this.creditForField;
            }
            set
            {
                this.creditForField = value;
            }
        }

        public double creditLocal
        {
            get
            {
                return this.creditLocalField;
            }
            set
            {
                this.creditLocalField = value;
            }
        }

        public double creditQty
        {
            get
            {
                return this.creditQtyField;
            }
            set
            {
                this.creditQtyField = value;
            }
        }

        public double creditRpt
        {
            get
            {
                return this.creditRptField;
            }
            set
            {
                this.creditRptField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string currencyNumber
        {
            get
            {
                return this.currencyNumberField;
            }
            set
            {
                this.currencyNumberField = value;
            }
        }

        public double debitFor
        {
            get
            {
                return this.debitForField;
            }
            set
            {
                this.debitForField = value;
            }
        }

        public double debitLocal
        {
            get
            {
                return this.debitLocalField;
            }
            set
            {
                this.debitLocalField = value;
            }
        }

        public double debitQty
        {
            get
            {
                return this.debitQtyField;
            }
            set
            {
                this.debitQtyField = value;
            }
        }

        public double debitRpt
        {
            get
            {
                return this.debitRptField;
            }
            set
            {
                this.debitRptField = value;
            }
        }

        public double endBalanceFor
        {
            get
            {
                return this.endBalanceForField;
            }
            set
            {
                this.endBalanceForField = value;
            }
        }

        public double endBalanceLocal
        {
            get
            {
                return this.endBalanceLocalField;
            }
            set
            {
                this.endBalanceLocalField = value;
            }
        }

        public double endBalanceRpt
        {
            get
            {
                return this.endBalanceRptField;
            }
            set
            {
                this.endBalanceRptField = value;
            }
        }

        public double endQty
        {
            get
            {
                return this.endQtyField;
            }
            set
            {
                this.endQtyField = value;
            }
        }

        public double monthPnLFor
        {
            get
            {
                return this.monthPnLForField;
            }
            set
            {
                this.monthPnLForField = value;
            }
        }

        public double monthPnLLocal
        {
            get
            {
                return this.monthPnLLocalField;
            }
            set
            {
                this.monthPnLLocalField = value;
            }
        }

        public double monthPnLRpt
        {
            get
            {
                return this.monthPnLRptField;
            }
            set
            {
                this.monthPnLRptField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orgUnitNumber
        {
            get
            {
                return this.orgUnitNumberField;
            }
            set
            {
                this.orgUnitNumberField = value;
            }
        }

        public int periodNumber
        {
            get
            {
                return this.periodNumberField;
            }
            set
            {
                this.periodNumberField = value;
            }
        }

        public int periodYear
        {
            get
            {
                return this.periodYearField;
            }
            set
            {
                this.periodYearField = value;
            }
        }

        public double yearCreditFor
        {
            get
            {
                return this.yearCreditForField;
            }
            set
            {
                this.yearCreditForField = value;
            }
        }

        public double yearCreditLocal
        {
            get
            {
                return this.yearCreditLocalField;
            }
            set
            {
                this.yearCreditLocalField = value;
            }
        }

        public double yearCreditQty
        {
            get
            {
                return this.yearCreditQtyField;
            }
            set
            {
                this.yearCreditQtyField = value;
            }
        }

        public double yearCreditRpt
        {
            get
            {
                return this.yearCreditRptField;
            }
            set
            {
                this.yearCreditRptField = value;
            }
        }

        public double yearDebitFor
        {
            get
            {
                return this.yearDebitForField;
            }
            set
            {
                this.yearDebitForField = value;
            }
        }

        public double yearDebitLocal
        {
            get
            {
                return this.yearDebitLocalField;
            }
            set
            {
                this.yearDebitLocalField = value;
            }
        }

        public double yearDebitQty
        {
            get
            {
                return this.yearDebitQtyField;
            }
            set
            {
                this.yearDebitQtyField = value;
            }
        }

        public double yearDebitRpt
        {
            get
            {
                return this.yearDebitRptField;
            }
            set
            {
                this.yearDebitRptField = value;
            }
        }

        public double yearPnLFor
        {
            get
            {
                return this.yearPnLForField;
            }
            set
            {
                this.yearPnLForField = value;
            }
        }

        public double yearPnLLocal
        {
            get
            {
                return this.yearPnLLocalField;
            }
            set
            {
                this.yearPnLLocalField = value;
            }
        }

        public double yearPnLRpt
        {
            get
            {
                return this.yearPnLRptField;
            }
            set
            {
                this.yearPnLRptField = value;
            }
        }
    }

    public class voucherEntity
    {
        /// <summary>
        /// 公司代码
        /// </summary>
        public string companycode { get; set; }

        /// <summary>
        /// 入账日期
        /// </summary>
        public string bookedDate { get; set; }

        /// <summary>
        /// 业务日期
        /// </summary>
        public string bizDate { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string voucherNumber { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public int entrySeq { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        public string voucherAbstract { get; set; }

        /// <summary>
        /// 会计科目代码
        /// </summary>
        public string accountNumber { get; set; }

        /// <summary>
        /// 币别代码
        /// </summary>
        public string currencyNumber { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal localRate { get; set; }
    }
}
