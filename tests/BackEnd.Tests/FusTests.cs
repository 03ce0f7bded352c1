using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FUSSoapApache;
using FUSSoapApache.Fiscalization;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>001_FUSSoapApache: messages through its listener, its rules, its tray windows.</summary>
    public class FusTests
    {
        public const string Idst = "14005859";   // a tax number that AppParameters.sUsd holds
        const string Ns = "http://www.fu.gov.si/";

        static readonly Lazy<int> port = new Lazy<int>(() =>
        {
            ExchangeParameters.grandParent = Net.TempDir("FU-LOG");
            return Net.Listen(AsynchronousSocketListener.StartListening);
        });

        public static string Msg(params string[] records) { return string.Join(";", records) + ";<EOF>"; }

        public static string D140(string vkr) { return "D140" + vkr + "C" + Idst + "2018-07-10T10:20:30"; }
        const string D141 = "D141" + "PP1                 " + "BL1                 " + "123";
        const string D142 = "D142" + "50                  " + "01" + "123456789012" + "PP1";
        const string D144 = "D144" + "        122,00" + "        122,00";
        const string D146 = "D146" + "22,00" + "        100,00" + "22,00";
        const string IDST = "IDST" + Idst;
        static readonly string DZOI = "DZOI" + new string('a', 32);
        static readonly string[] Premise = {
            "D169" + Idst + "PP1", "D170" + "1234" + "00012" + "3",
            "D171" + "12        " + "A         " + "Glavna ulica",
            "D172" + "1000" + "Ljubljana".PadRight(40) + "Ljubljana", "D174" + "2018-07-10", "D176" + Idst, IDST };

        static string Ask(string message)
        {
            return Net.Send(port.Value, message, Encoding.UTF8);
        }

        static XmlElement Xml(string reply)
        {
            Assert.StartsWith("<?xml", reply);
            XmlDocument d = new XmlDocument();
            d.LoadXml(reply);
            return d.DocumentElement;
        }

        static string Text(XmlElement root, string path)
        {
            XmlNamespaceManager m = new XmlNamespaceManager(root.OwnerDocument.NameTable);
            m.AddNamespace("fu", Ns);
            XmlNode n = root.SelectSingleNode(path, m);
            return n == null ? null : n.InnerText;
        }

        [Fact]
        public void ReceiptOverTcpAnswersInvoiceRequest()
        {
            XmlElement r = Xml(Ask(Msg(D140("0"), D141, D144, D146, "D146" + " 9,50" + "          0,00" + "0,00", IDST, DZOI)));
            Assert.Equal("InvoiceRequest", r.LocalName);
            Assert.Equal(Ns, r.NamespaceURI);
            Assert.Equal("data", r.GetAttribute("Id"));
            Assert.Equal(Idst, Text(r, "fu:Invoice/fu:TaxNumber"));
            Assert.Equal("2018-07-10T10:20:30", Text(r, "fu:Invoice/fu:IssueDateTime"));
            Assert.Equal("C", Text(r, "fu:Invoice/fu:NumberingStructure"));
            Assert.Equal("PP1BL1123", Text(r, "fu:Invoice/fu:InvoiceIdentifier"));
            Assert.Equal("122.00", Text(r, "fu:Invoice/fu:InvoiceAmount"));
            Assert.Equal("122.00", Text(r, "fu:Invoice/fu:PaymentAmount"));
            Assert.Equal("22.00", Text(r, "fu:Invoice/fu:TaxesPerSeller/fu:VAT[1]/fu:TaxRate"));
            Assert.Equal("100.00", Text(r, "fu:Invoice/fu:TaxesPerSeller/fu:VAT[1]/fu:TaxableAmount"));
            Assert.Equal("22.00", Text(r, "fu:Invoice/fu:TaxesPerSeller/fu:VAT[1]/fu:TaxAmount"));
            Assert.Equal("9.50", Text(r, "fu:Invoice/fu:TaxesPerSeller/fu:VAT[2]/fu:TaxRate"));
            Assert.Equal(new string('a', 32), Text(r, "fu:Invoice/fu:ProtectedID"));
            Assert.Equal("true", Text(r, "fu:Invoice/fu:ForeignOperator"));
            Assert.Null(Text(r, "fu:Invoice/fu:ReturnsAmount"));
            Assert.Null(Text(r, "fu:Invoice/fu:SubsequentSubmit"));
            Assert.Null(Text(r, "fu:Invoice/fu:ReferenceInvoice"));
            Assert.NotNull(Text(r, "fu:Header/fu:MessageID"));
        }

        [Fact]
        public void ReceiptBookOverTcpAnswersSalesBookInvoice()
        {
            XmlElement r = Xml(Ask(Msg(D140("1"), D142, D144, IDST)));
            Assert.Null(Text(r, "fu:Invoice"));
            Assert.Equal("50", Text(r, "fu:SalesBookInvoice/fu:SalesBookIdentifier/fu:InvoiceNumber"));
            Assert.Equal("01", Text(r, "fu:SalesBookInvoice/fu:SalesBookIdentifier/fu:SetNumber"));
            Assert.Equal("123456789012", Text(r, "fu:SalesBookInvoice/fu:SalesBookIdentifier/fu:SerialNumber"));
            Assert.Equal("PP1", Text(r, "fu:SalesBookInvoice/fu:BusinessPremiseID"));
            Assert.Equal("122.00", Text(r, "fu:SalesBookInvoice/fu:InvoiceAmount"));
        }

        [Fact]
        public void BusinessPremiseOverTcpAnswersBusinessPremiseRequest()
        {
            XmlElement r = Xml(Ask(Msg(Premise)));
            Assert.Equal("BusinessPremiseRequest", r.LocalName);
            Assert.Equal("PP1", Text(r, "fu:BusinessPremise/fu:BusinessPremiseID"));
            string re = "fu:BusinessPremise/fu:BPIdentifier/fu:RealEstateBP/";
            Assert.Equal("1234", Text(r, re + "fu:PropertyID/fu:CadastralNumber"));
            Assert.Equal("00012", Text(r, re + "fu:PropertyID/fu:BuildingNumber"));
            Assert.Equal("Glavna ulica", Text(r, re + "fu:Address/fu:Street"));
            Assert.Equal("A", Text(r, re + "fu:Address/fu:HouseNumberAdditional"));
            Assert.Equal("1000", Text(r, re + "fu:Address/fu:PostalCode"));
            Assert.Equal("2018-07-10", Text(r, "fu:BusinessPremise/fu:ValidityDate"));
            Assert.Equal(Idst, Text(r, "fu:BusinessPremise/fu:SoftwareSupplier/fu:TaxNumber"));
            Assert.Null(Text(r, "fu:BusinessPremise/fu:ClosingTag"));
        }

        [Fact]
        public void ListenerKeepsAnsweringClientsInARow()
        {
            // The accept loop logs while the previous client's answer is logged.
            for (int i = 0; i < 50; i++)
                Assert.Equal("ERROR missing IDŠT PHP format??", Ask(Msg("IDST12345678")));
        }

        [Fact]
        public void ClientsAtTheSameTimeGetTheirOwnAnswers()
        {
            string receipt = Msg(D140("0"), D141, D144, D146, IDST, DZOI);
            for (int round = 0; round < 10; round++)
            {
                System.Threading.Tasks.Task<string>[] asks = Enumerable.Range(0, 20)
                    .Select(i => System.Threading.Tasks.Task.Run(() => Ask(i % 2 == 0 ? receipt : Msg("IDST12345678")))).ToArray();
                for (int i = 0; i < asks.Length; i++)
                    if (i % 2 == 0) Assert.Equal("PP1BL1123", Text(Xml(asks[i].Result), "fu:Invoice/fu:InvoiceIdentifier"));
                    else Assert.Equal("ERROR missing IDŠT PHP format??", asks[i].Result);
            }
        }

        [Fact]
        public void CharacterSplitBetweenTwoReadsStaysWhole()
        {
            // "D177x" is 5 bytes, so byte 1024, where the first read ends, falls inside a 2-byte Š.
            string name = "x" + new string('Š', 700);
            XmlElement r = Xml(Ask(Msg(new[] { "D177" + name, "D169" + Idst + "PP2", "D173A", "D174" + "2018-07-10", IDST })));
            Assert.Equal(name, Text(r, "fu:BusinessPremise/fu:SoftwareSupplier/fu:NameForeign"));
        }

        [Fact]
        public void SynchronousServerAnswersClientsInARow()
        {
            int sync = Net.Listen(new synsocketserver().StartListening);
            Assert.Equal(Msg("IDST12345678"), Net.Send(sync, Msg("IDST12345678"), Encoding.Default));
            Assert.Equal(Msg("second"), Net.Send(sync, Msg("second"), Encoding.Default));
        }

        [Theory]
        [InlineData("ERROR missing IDŠT PHP format??", "IDST12345678")]
        [InlineData("ERROR DZOI Apache from ??", "")]
        [InlineData("ERROR format D146 DDV - stopnja + osnova + Znesek davka ??", "D146*21")]
        [InlineData("ERROR IDŠT certifikata ne odgovara deskriptoru D140 ??", "D140" + "0C" + "40058591" + "2018-07-10T10:20:30")]
        public void ReceiptErrors(string answer, string change)
        {
            string[] recs = { D140("0"), D141, D144, IDST };
            if (change == "D146*21") recs = recs.Concat(Enumerable.Repeat(D146, 21)).Concat(new[] { DZOI }).ToArray();
            else if (change.StartsWith("IDST")) recs = new[] { D140("0"), D141, D144, change, DZOI };
            else if (change.StartsWith("D140")) recs = new[] { change, D141, D144, IDST, DZOI };
            Razno.SendOneInMsg(string.Join(";", recs));
            Assert.Equal(answer, AppParameters.sRetMsg);
        }

        [Fact]
        public void ReceiptBookNeedsTwelveCharacterSerial()
        {
            Razno.SendOneInMsg(string.Join(";", D140("1"), "D142" + "50                  " + "01" + "1234567890  " + "PP1", D144, IDST));
            Assert.Equal("ERROR Serijska številka vezane knjige računov Min=12 ??", AppParameters.sRetMsg);
        }

        [Fact]
        public void OptionalReceiptElementsAreWrittenWhenGiven()
        {
            Razno.SendOneInMsg(string.Join(";", D140("0"), D141, D144 + "5,00", "D143SI12345678", "D15312345678", "D1551",
                "D156" + "PP0".PadRight(20) + "BL0".PadRight(20) + "99".PadRight(20) + "2018-07-01T08:00:00", IDST, DZOI));
            XmlElement r = Xml(AppParameters.sRetMsg);
            Assert.Equal("5.00", Text(r, "fu:Invoice/fu:ReturnsAmount"));
            Assert.Equal("SI12345678", Text(r, "fu:Invoice/fu:CustomerVATNumber"));
            Assert.Equal("12345678", Text(r, "fu:Invoice/fu:OperatorTaxNumber"));
            Assert.Null(Text(r, "fu:Invoice/fu:ForeignOperator"));
            Assert.Equal("true", Text(r, "fu:Invoice/fu:SubsequentSubmit"));
            Assert.Equal("99", Text(r, "fu:Invoice/fu:ReferenceInvoice/fu:ReferenceInvoiceIdentifier/fu:InvoiceNumber"));
        }

        [Fact]
        public void PremiseWithOtherAddressTypeAndClosing()
        {
            Razno.SendOneInMsg(string.Join(";", "D169" + Idst + "PP2", "D173A", "D174" + "2018-07-10", "D175Z", "D177Tuji d.o.o.", IDST));
            XmlElement r = Xml(AppParameters.sRetMsg);
            Assert.Equal("A", Text(r, "fu:BusinessPremise/fu:BPIdentifier/fu:PremiseType"));
            Assert.Null(Text(r, "fu:BusinessPremise/fu:BPIdentifier/fu:RealEstateBP"));
            Assert.Equal("Z", Text(r, "fu:BusinessPremise/fu:ClosingTag"));
            Assert.Equal("Tuji d.o.o.", Text(r, "fu:BusinessPremise/fu:SoftwareSupplier/fu:NameForeign"));
        }

        [Fact]
        public void PremiseWithIncompleteAddressIsRefused()
        {
            Razno.SendOneInMsg(string.Join(";", Premise.Where(p => !p.StartsWith("D172"))));
            Assert.Equal("ERROR Naslov ni v celoti izpolnjen ??", AppParameters.sRetMsg);
        }
    }
}
