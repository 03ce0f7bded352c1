/*
 * Defines the XML-serializable request messages for the fiscal service and turns any of them into
 * a UTF-8 string. InvoiceRequest and BusinessPremiseRequest are the two roots, and each holds an
 * Id attribute, one body and a header. Both Serialize methods pass through ShemaNs.Serialize,
 * which puts every type into the fu-prefixed namespace. XmlSerializer writes public fields in
 * declaration order, so the field order fixes the element order. Each bool field named after
 * another field plus Specified decides whether that field's element is written.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FUSSoapApache.Shema
{
    /// <summary>
    /// Request classes of the fiscal schema, only with the members that Razno fills. Elements are
    /// declared in the order Razno fills them; a false *Specified flag leaves its element out.
    /// </summary>
    public static class ShemaNs
    {
        public const string Fu = "http://www.fu.gov.si/";

        /// <summary>
        /// Builds a new XmlSerializer from the runtime type of the argument on each call, so either
        /// root class can be passed in. A null argument throws at GetType.
        /// </summary>
        public static string Serialize(object o)
        {
            XmlSerializer xs = new XmlSerializer(o.GetType());
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Supplying an explicit namespace list gives elements the fu prefix. It also leaves
            // out the xsi and xsd declarations that the serializer otherwise adds.
            ns.Add("fu", Fu);
            using (MemoryStream ms = new MemoryStream())
            {
                // The writer encodes UTF-8 without a byte-order mark. It is disposed before
                // ToArray runs, so its buffered text is flushed into the stream first; reading the
                // array inside this using could return an incomplete document.
                using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                    xs.Serialize(sw, o, ns);
                // Because no BOM was written, the decoded string starts directly with the XML
                // declaration and not with a U+FEFF character.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    [XmlRoot(Namespace = ShemaNs.Fu, IsNullable = false)]
    public class InvoiceRequest
    {
        /// <summary>
        /// Id is written as an attribute of the root element, not as a child element.
        /// </summary>
        [XmlAttribute]
        public string Id;
        /// <summary>
        /// The runtime type of Item picks the element name: an InvoiceType is written as Invoice
        /// and a SalesBookType as SalesBookInvoice. Any other type makes serialization throw.
        /// </summary>
        [XmlElement("Invoice", typeof(InvoiceType))]
        [XmlElement("SalesBookInvoice", typeof(SalesBookType))]
        public object Item;
        /// <summary>
        /// Header is declared after Item, so its element follows the body element in the output.
        /// </summary>
        public HeaderType Header;

        public string Serialize() { return ShemaNs.Serialize(this); }
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    [XmlRoot(Namespace = ShemaNs.Fu, IsNullable = false)]
    public class BusinessPremiseRequest
    {
        [XmlAttribute]
        public string Id;
        public BusinessPremiseType BusinessPremise;
        public HeaderType Header;

        public string Serialize() { return ShemaNs.Serialize(this); }
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class HeaderType
    {
        public string DateTime;
        public string MessageID;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class InvoiceType
    {
        public string TaxNumber;
        public string IssueDateTime;
        public string NumberingStructure;
        public IdentifierType InvoiceIdentifier;
        public string CustomerVATNumber;
        /// <summary>
        /// While CustomerVATNumberSpecified is false, the CustomerVATNumber element is left out
        /// even if the string holds a value.
        /// </summary>
        [XmlIgnore] public bool CustomerVATNumberSpecified;
        public string InvoiceAmount;
        public string ReturnsAmount;
        [XmlIgnore] public bool ReturnsAmountSpecified;
        public string PaymentAmount;
        public TaxesPerSellerType TaxesPerSeller;
        /// <summary>
        /// ForeignOperator is a value type, so its element appears only when
        /// ForeignOperatorSpecified is true, whatever its value. SubsequentSubmit follows the same
        /// rule through its own flag.
        /// </summary>
        public bool ForeignOperator;
        [XmlIgnore] public bool ForeignOperatorSpecified;
        public string OperatorTaxNumber;
        public string ProtectedID;
        public bool SubsequentSubmit;
        [XmlIgnore] public bool SubsequentSubmitSpecified;
        /// <summary>
        /// Each reference is written only when its own Specified flag is true. The two flags are
        /// independent of each other in this class.
        /// </summary>
        public InvoiceTypeReferenceInvoice ReferenceInvoice;
        [XmlIgnore] public bool ReferenceInvoiceSpecified;
        public InvoiceTypeReferenceSalesBook ReferenceSalesBook;
        [XmlIgnore] public bool ReferenceSalesBookSpecified;
        public string SpecialNotes;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class SalesBookType
    {
        public string TaxNumber;
        public string IssueDate;
        public SalesBookIdentifierType SalesBookIdentifier;
        public string BusinessPremiseID;
        public string CustomerVATNumber;
        [XmlIgnore] public bool CustomerVATNumberSpecified;
        public string InvoiceAmount;
        public string ReturnsAmount;
        [XmlIgnore] public bool ReturnsAmountSpecified;
        public string PaymentAmount;
        public TaxesPerSellerType TaxesPerSeller;
        public SalesBookTypeReferenceInvoice ReferenceInvoice;
        [XmlIgnore] public bool ReferenceInvoiceSpecified;
        public SalesBookTypeReferenceSalesBook ReferenceSalesBook;
        [XmlIgnore] public bool ReferenceSalesBookSpecified;
        public string SpecialNotes;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class IdentifierType
    {
        public string BusinessPremiseID;
        public string ElectronicDeviceID;
        public string InvoiceNumber;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class SalesBookIdentifierType
    {
        public string InvoiceNumber;
        public string SetNumber;
        public string SerialNumber;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class TaxesPerSellerType
    {
        public string SellerTaxNumber;
        /// <summary>
        /// Each VATType in the list becomes its own repeated VAT element directly under
        /// TaxesPerSeller, with no wrapping list element. An empty list writes nothing.
        /// </summary>
        [XmlElement("VAT")]
        public List<VATType> VAT = new List<VATType>();
        [XmlElement("FlatRateCompensation")]
        public List<FlatRateCompensationType> FlatRateCompensation = new List<FlatRateCompensationType>();
        /// <summary>
        /// The amounts are strings, so they are written exactly as the caller formatted them. Each
        /// one needs its Specified flag set to true to appear.
        /// </summary>
        public string OtherTaxesAmount;
        [XmlIgnore] public bool OtherTaxesAmountSpecified;
        public string ExemptVATTaxableAmount;
        [XmlIgnore] public bool ExemptVATTaxableAmountSpecified;
        public string ReverseVATTaxableAmount;
        [XmlIgnore] public bool ReverseVATTaxableAmountSpecified;
        public string NontaxableAmount;
        [XmlIgnore] public bool NontaxableAmountSpecified;
        public string SpecialTaxRulesAmount;
        [XmlIgnore] public bool SpecialTaxRulesAmountSpecified;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class VATType
    {
        public string TaxRate;
        public string TaxableAmount;
        public string TaxAmount;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class FlatRateCompensationType
    {
        public string FlatRateRate;
        public string FlatRateTaxableAmount;
        public string FlatRateAmount;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class InvoiceTypeReferenceInvoice
    {
        public string ReferenceInvoiceIssueDateTime;
        public IdentifierType ReferenceInvoiceIdentifier;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class InvoiceTypeReferenceSalesBook
    {
        public string ReferenceSalesBookIssueDate;
        public SalesBookIdentifierType ReferenceSalesBookIdentifier;
    }

    /// <summary>The same reference as on a receipt, under the name the receipt-book path uses.</summary>
    [XmlType(Namespace = ShemaNs.Fu)]
    public class SalesBookTypeReferenceInvoice : InvoiceTypeReferenceInvoice { }

    /// <summary>
    /// Inherits the sales-book reference fields unchanged, so the ReferenceSalesBook element has
    /// the same children as in InvoiceType.
    /// </summary>
    [XmlType(Namespace = ShemaNs.Fu)]
    public class SalesBookTypeReferenceSalesBook : InvoiceTypeReferenceSalesBook { }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class BusinessPremiseType
    {
        public string TaxNumber;
        public string BusinessPremiseID;
        public BPIdentifierType BPIdentifier;
        public string ValidityDate;
        /// <summary>
        /// ClosingTagType has a single member, Z, which is also its default. An unset ClosingTag
        /// therefore already equals Z, and only ClosingTagSpecified decides whether the element is
        /// written.
        /// </summary>
        public ClosingTagType ClosingTag;
        [XmlIgnore] public bool ClosingTagSpecified;
        public SoftwareSupplierType SoftwareSupplier;
        public string SpecialNotes;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class BPIdentifierType
    {
        /// <summary>
        /// A RealEstateBPType in Item is written as a RealEstateBP element with property and
        /// address children. A string is written as a PremiseType element containing that text.
        /// </summary>
        [XmlElement("RealEstateBP", typeof(RealEstateBPType))]
        [XmlElement("PremiseType", typeof(string))]
        public object Item;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class RealEstateBPType
    {
        public PropertyIDType PropertyID;
        public AddressType Address;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class PropertyIDType
    {
        public string CadastralNumber;
        public string BuildingNumber;
        public string BuildingSectionNumber;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class AddressType
    {
        public string Street;
        public string HouseNumber;
        public string HouseNumberAdditional;
        public string Community;
        public string City;
        public string PostalCode;
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public enum ClosingTagType
    {
        Z,
    }

    [XmlType(Namespace = ShemaNs.Fu)]
    public class SoftwareSupplierType
    {
        public string TaxNumber;
        public string NameForeign;
    }
}
