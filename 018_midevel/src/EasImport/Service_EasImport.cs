using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace midevel.EasImport
{
    [GeneratedCode("wsdl", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapInclude(typeof(WSWSAccountBalance))]
    [SoapInclude(typeof(WSWSAssistBalance))]
    [SoapInclude(typeof(WSWSVoucher))]
    [SoapType(Namespace = "urn:client.glwebservicefacade")]
    public class WSBean
    {
    }

    [GeneratedCode("wsdl", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace = "urn:client.wsvoucher")]
    public class WSWSVoucher : WSBean
    {
        private string accountNumberField;
        private string assistAbstractField;
        private string assistBizDateField;
        private string assistEndDateField;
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
        private int asstSeqField;
        private int attachesField;
        private string auditorField;
        private string bizDateField;
        private string bizNumberField;
        private string bookedDateField;
        private string cashAsstActName1Field;
        private string cashAsstActName2Field;
        private string cashAsstActName3Field;
        private string cashAsstActName4Field;
        private string cashAsstActName5Field;
        private string cashAsstActName6Field;
        private string cashAsstActName7Field;
        private string cashAsstActName8Field;
        private string cashAsstActNumber1Field;
        private string cashAsstActNumber2Field;
        private string cashAsstActNumber3Field;
        private string cashAsstActNumber4Field;
        private string cashAsstActNumber5Field;
        private string cashAsstActNumber6Field;
        private string cashAsstActNumber7Field;
        private string cashAsstActNumber8Field;
        private string cashAsstActType1Field;
        private string cashAsstActType2Field;
        private string cashAsstActType3Field;
        private string cashAsstActType4Field;
        private string cashAsstActType5Field;
        private string cashAsstActType6Field;
        private string cashAsstActType7Field;
        private string cashAsstActType8Field;
        private double cashflowAmountLocalField;
        private double cashflowAmountOriginalField;
        private double cashflowAmountRptField;
        private string companyNumberField;
        private string creatorField;
        private double creditAmountField;
        private string currencyNumberField;
        private int cussentField;
        private string customerNumberField;
        private double debitAmountField;
        private string descriptionField;
        private int entryDCField;
        private int entrySeqField;
        private string icketNumberField;
        private string invoiceNumberField;
        private bool isCheckField;
        private int itemFlagField;
        private double localRateField;
        private string measurementField;
        private int oppAccountSeqField;
        private double originalAmountField;
        private int periodNumberField;
        private int periodYearField;
        private string posterField;
        private double priceField;
        private double primaryCoefField;
        private string primaryItemField;
        private string profitCenterNumberField;
        private double qtyField;
        private string settlementNumberField;
        private string settlementTypeField;
        private double supplyCoefField;
        private string supplyItemField;
        private string tempNumberField;
        private string typeField;
        private string voucherAbstractField;
        private string voucherNumberField;
        private string voucherTypeField;

        [SoapElement(IsNullable = true)]
        public string accountNumber { get { return this.accountNumberField; } set { this.accountNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string assistAbstract { get { return this.assistAbstractField; } set { this.assistAbstractField = value; } }
        [SoapElement(IsNullable = true)]
        public string assistBizDate { get { return this.assistBizDateField; } set { this.assistBizDateField = value; } }
        [SoapElement(IsNullable = true)]
        public string assistEndDate { get { return this.assistEndDateField; } set { this.assistEndDateField = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName1 { get { return this.asstActName1Field; } set { this.asstActName1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName2 { get { return this.asstActName2Field; } set { this.asstActName2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName3 { get { return this.asstActName3Field; } set { this.asstActName3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName4 { get { return this.asstActName4Field; } set { this.asstActName4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName5 { get { return this.asstActName5Field; } set { this.asstActName5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName6 { get { return this.asstActName6Field; } set { this.asstActName6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName7 { get { return this.asstActName7Field; } set { this.asstActName7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActName8 { get { return this.asstActName8Field; } set { this.asstActName8Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber1 { get { return this.asstActNumber1Field; } set { this.asstActNumber1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber2 { get { return this.asstActNumber2Field; } set { this.asstActNumber2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber3 { get { return this.asstActNumber3Field; } set { this.asstActNumber3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber4 { get { return this.asstActNumber4Field; } set { this.asstActNumber4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber5 { get { return this.asstActNumber5Field; } set { this.asstActNumber5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber6 { get { return this.asstActNumber6Field; } set { this.asstActNumber6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber7 { get { return this.asstActNumber7Field; } set { this.asstActNumber7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActNumber8 { get { return this.asstActNumber8Field; } set { this.asstActNumber8Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType1 { get { return this.asstActType1Field; } set { this.asstActType1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType2 { get { return this.asstActType2Field; } set { this.asstActType2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType3 { get { return this.asstActType3Field; } set { this.asstActType3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType4 { get { return this.asstActType4Field; } set { this.asstActType4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType5 { get { return this.asstActType5Field; } set { this.asstActType5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType6 { get { return this.asstActType6Field; } set { this.asstActType6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType7 { get { return this.asstActType7Field; } set { this.asstActType7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string asstActType8 { get { return this.asstActType8Field; } set { this.asstActType8Field = value; } }
        public int asstSeq { get { return this.asstSeqField; } set { this.asstSeqField = value; } }
        public int attaches { get { return this.attachesField; } set { this.attachesField = value; } }
        [SoapElement(IsNullable = true)]
        public string auditor { get { return this.auditorField; } set { this.auditorField = value; } }
        [SoapElement(IsNullable = true)]
        public string bizDate { get { return this.bizDateField; } set { this.bizDateField = value; } }
        [SoapElement(IsNullable = true)]
        public string bizNumber { get { return this.bizNumberField; } set { this.bizNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string bookedDate { get { return this.bookedDateField; } set { this.bookedDateField = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName1 { get { return this.cashAsstActName1Field; } set { this.cashAsstActName1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName2 { get { return this.cashAsstActName2Field; } set { this.cashAsstActName2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName3 { get { return this.cashAsstActName3Field; } set { this.cashAsstActName3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName4 { get { return this.cashAsstActName4Field; } set { this.cashAsstActName4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName5 { get { return this.cashAsstActName5Field; } set { this.cashAsstActName5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName6 { get { return this.cashAsstActName6Field; } set { this.cashAsstActName6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName7 { get { return this.cashAsstActName7Field; } set { this.cashAsstActName7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActName8 { get { return this.cashAsstActName8Field; } set { this.cashAsstActName8Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber1 { get { return this.cashAsstActNumber1Field; } set { this.cashAsstActNumber1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber2 { get { return this.cashAsstActNumber2Field; } set { this.cashAsstActNumber2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber3 { get { return this.cashAsstActNumber3Field; } set { this.cashAsstActNumber3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber4 { get { return this.cashAsstActNumber4Field; } set { this.cashAsstActNumber4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber5 { get { return this.cashAsstActNumber5Field; } set { this.cashAsstActNumber5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber6 { get { return this.cashAsstActNumber6Field; } set { this.cashAsstActNumber6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber7 { get { return this.cashAsstActNumber7Field; } set { this.cashAsstActNumber7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActNumber8 { get { return this.cashAsstActNumber8Field; } set { this.cashAsstActNumber8Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType1 { get { return this.cashAsstActType1Field; } set { this.cashAsstActType1Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType2 { get { return this.cashAsstActType2Field; } set { this.cashAsstActType2Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType3 { get { return this.cashAsstActType3Field; } set { this.cashAsstActType3Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType4 { get { return this.cashAsstActType4Field; } set { this.cashAsstActType4Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType5 { get { return this.cashAsstActType5Field; } set { this.cashAsstActType5Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType6 { get { return this.cashAsstActType6Field; } set { this.cashAsstActType6Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType7 { get { return this.cashAsstActType7Field; } set { this.cashAsstActType7Field = value; } }
        [SoapElement(IsNullable = true)]
        public string cashAsstActType8 { get { return this.cashAsstActType8Field; } set { this.cashAsstActType8Field = value; } }
        public double cashflowAmountLocal { get { return this.cashflowAmountLocalField; } set { this.cashflowAmountLocalField = value; } }
        public double cashflowAmountOriginal { get { return this.cashflowAmountOriginalField; } set { this.cashflowAmountOriginalField = value; } }
        public double cashflowAmountRpt { get { return this.cashflowAmountRptField; } set { this.cashflowAmountRptField = value; } }
        [SoapElement(IsNullable = true)]
        public string companyNumber { get { return this.companyNumberField; } set { this.companyNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string creator { get { return this.creatorField; } set { this.creatorField = value; } }
        public double creditAmount { get { return this.creditAmountField; } set { this.creditAmountField = value; } }
        [SoapElement(IsNullable = true)]
        public string currencyNumber { get { return this.currencyNumberField; } set { this.currencyNumberField = value; } }
        public int cussent { get { return this.cussentField; } set { this.cussentField = value; } }
        [SoapElement(IsNullable = true)]
        public string customerNumber { get { return this.customerNumberField; } set { this.customerNumberField = value; } }
        public double debitAmount { get { return this.debitAmountField; } set { this.debitAmountField = value; } }
        [SoapElement(IsNullable = true)]
        public string description { get { return this.descriptionField; } set { this.descriptionField = value; } }
        public int entryDC { get { return this.entryDCField; } set { this.entryDCField = value; } }
        public int entrySeq { get { return this.entrySeqField; } set { this.entrySeqField = value; } }
        [SoapElement(IsNullable = true)]
        public string icketNumber { get { return this.icketNumberField; } set { this.icketNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string invoiceNumber { get { return this.invoiceNumberField; } set { this.invoiceNumberField = value; } }
        public bool isCheck { get { return this.isCheckField; } set { this.isCheckField = value; } }
        public int itemFlag { get { return this.itemFlagField; } set { this.itemFlagField = value; } }
        public double localRate { get { return this.localRateField; } set { this.localRateField = value; } }
        [SoapElement(IsNullable = true)]
        public string measurement { get { return this.measurementField; } set { this.measurementField = value; } }
        public int oppAccountSeq { get { return this.oppAccountSeqField; } set { this.oppAccountSeqField = value; } }
        public double originalAmount { get { return this.originalAmountField; } set { this.originalAmountField = value; } }
        public int periodNumber { get { return this.periodNumberField; } set { this.periodNumberField = value; } }
        public int periodYear { get { return this.periodYearField; } set { this.periodYearField = value; } }
        [SoapElement(IsNullable = true)]
        public string poster { get { return this.posterField; } set { this.posterField = value; } }
        public double price { get { return this.priceField; } set { this.priceField = value; } }
        public double primaryCoef { get { return this.primaryCoefField; } set { this.primaryCoefField = value; } }
        [SoapElement(IsNullable = true)]
        public string primaryItem { get { return this.primaryItemField; } set { this.primaryItemField = value; } }
        [SoapElement(IsNullable = true)]
        public string profitCenterNumber { get { return this.profitCenterNumberField; } set { this.profitCenterNumberField = value; } }
        public double qty { get { return this.qtyField; } set { this.qtyField = value; } }
        [SoapElement(IsNullable = true)]
        public string settlementNumber { get { return this.settlementNumberField; } set { this.settlementNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string settlementType { get { return this.settlementTypeField; } set { this.settlementTypeField = value; } }
        public double supplyCoef { get { return this.supplyCoefField; } set { this.supplyCoefField = value; } }
        [SoapElement(IsNullable = true)]
        public string supplyItem { get { return this.supplyItemField; } set { this.supplyItemField = value; } }
        [SoapElement(IsNullable = true)]
        public string tempNumber { get { return this.tempNumberField; } set { this.tempNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string type { get { return this.typeField; } set { this.typeField = value; } }
        [SoapElement(IsNullable = true)]
        public string voucherAbstract { get { return this.voucherAbstractField; } set { this.voucherAbstractField = value; } }
        [SoapElement(IsNullable = true)]
        public string voucherNumber { get { return this.voucherNumberField; } set { this.voucherNumberField = value; } }
        [SoapElement(IsNullable = true)]
        public string voucherType { get { return this.voucherTypeField; } set { this.voucherTypeField = value; } }
    }
}
