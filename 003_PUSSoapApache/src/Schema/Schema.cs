/*
 * Fiscal requests are built from these classes and turned into UTF-8 XML by SchemaNs.Serialize,
 * where each element is qualified with the f73 namespace under the tns prefix. XmlSerializer
 * writes public fields in their declaration order, so moving a field changes the element order in
 * the request. Null strings and null child objects are left out and bool fields are always
 * written. The paired Specified flags decide whether an optional amount or the closing mark
 * appears.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PUSSoapApache.Schema
{
    /// <summary>
    /// Request classes of the fiscal schema (f73), only with the members that Razno fills,
    /// declared in the order Razno fills them. Elements are qualified and written with the prefix
    /// tns; an optional value is written only when Razno sets it.
    /// </summary>
    public static class SchemaNs
    {
        /// <summary>
        /// The namespace that every type below is qualified with; Serialize binds it to the tns
        /// prefix.
        /// </summary>
        public const string F73 = "http://www.apis-it.hr/fin/2012/types/f73";

        public static string Serialize(object o)
        {
            // A new serializer is built on each call from the runtime type, so either request
            // class can be passed in.
            XmlSerializer xs = new XmlSerializer(o.GetType());
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("tns", F73);
            using (MemoryStream ms = new MemoryStream())
            {
                // UTF8Encoding(false) leaves out the byte-order mark. The writer is disposed
                // before ToArray so its buffered bytes reach the stream, and the decoded string
                // begins with the XML declaration.
                using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                    xs.Serialize(sw, o, ns);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }

    [XmlType(Namespace = SchemaNs.F73)]
    [XmlRoot(Namespace = SchemaNs.F73, IsNullable = false)]
    public class RacunZahtjev
    {
        /// <summary>
        /// Id is written as an attribute of the root element and is left out when it is null.
        /// </summary>
        [XmlAttribute]
        public string Id;
        public RacunType Racun;
        public ZaglavljeType Zaglavlje;

        public string Serialize() { return SchemaNs.Serialize(this); }
    }

    [XmlType(Namespace = SchemaNs.F73)]
    [XmlRoot(Namespace = SchemaNs.F73, IsNullable = false)]
    public class PoslovniProstorZahtjev
    {
        [XmlAttribute]
        public string Id;
        public PoslovniProstorType PoslovniProstor;
        public ZaglavljeType Zaglavlje;

        public string Serialize() { return SchemaNs.Serialize(this); }
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class ZaglavljeType
    {
        public string DatumVrijeme;
        public string IdPoruke;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class RacunType
    {
        public string Oib;
        /// <summary>
        /// Bool fields have no Specified flag, so they are always written, as true or false.
        /// </summary>
        public bool USustPdv;
        public string DatVrijeme;
        public OznakaSlijednostiType OznSlijed;
        public BrojRacunaType BrRac;
        public PdvType Pdv;
        public PorezNaPotrosnjuType Pnp;
        public OstaliPoreziType OstaliPor;
        public string IznosOslobPdv;
        /// <summary>
        /// XmlSerializer writes IznosOslobPdv only when this flag is true; the two amounts below
        /// follow the same pattern.
        /// </summary>
        [XmlIgnore] public bool IznosOslobPdvSpecified;
        public string IznosMarza;
        [XmlIgnore] public bool IznosMarzaSpecified;
        public string IznosNePodlOpor;
        [XmlIgnore] public bool IznosNePodlOporSpecified;
        public NaknadeType Naknade;
        public string IznosUkupno;
        /// <summary>
        /// Enum values are written by member name, so NacinPlacanjaType.K becomes K in the XML.
        /// </summary>
        public NacinPlacanjaType NacinPlac;
        public string OibOper;
        public string ZastKod;
        public bool NakDost;
        public string ParagonBrRac;
        public string SpecNamj;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class BrojRacunaType
    {
        public string BrOznRac;
        public string OznPosPr;
        public string OznNapUr;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class PdvType
    {
        /// <summary>
        /// XmlElement on the list writes each item as a Porez child directly inside Pdv, with no
        /// wrapper element. An empty list still writes an empty Pdv when Pdv itself is set.
        /// </summary>
        [XmlElement("Porez")]
        public List<PorezType> Porez = new List<PorezType>();
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class PorezNaPotrosnjuType
    {
        [XmlElement("Porez")]
        public List<PorezType> Porez = new List<PorezType>();
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class PorezType
    {
        public string Stopa;
        public string Osnovica;
        public string Iznos;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class OstaliPoreziType
    {
        [XmlElement("Porez")]
        public List<PorezOstaloType> Porez = new List<PorezOstaloType>();
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class PorezOstaloType
    {
        public string Naziv;
        public string Stopa;
        public string Osnovica;
        public string Iznos;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class NaknadeType
    {
        [XmlElement("Naknada")]
        public List<NaknadaType> Naknada = new List<NaknadaType>();
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class NaknadaType
    {
        public string NazivN;
        public string IznosN;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class PoslovniProstorType
    {
        public string Oib;
        public string OznPoslProstora;
        public AdresniPodatakType AdresniPodatak;
        public string RadnoVrijeme;
        public string DatumPocetkaPrimjene;
        /// <summary>
        /// The field carries the schema element name, while the XmlIgnore property below gives code
        /// the plain name.
        /// </summary>
        [XmlElement("OznakaZatvaranja")]
        public OznakaZatvaranjaType OznakaZatvaranjaValue;
        [XmlIgnore] public bool OznakaZatvaranjaValueSpecified;
        public string SpecNamj;

        /// <summary>Razno sets the closing mark only for a closing; setting it writes it.</summary>
        [XmlIgnore]
        public OznakaZatvaranjaType OznakaZatvaranja
        {
            get { return OznakaZatvaranjaValue; }
            // Setting the property also raises the flag. Without that flag the default value Z
            // could not be told apart from an unset value, and it would not be written.
            set { OznakaZatvaranjaValue = value; OznakaZatvaranjaValueSpecified = true; }
        }
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class AdresniPodatakType
    {
        /// <summary>
        /// The element name follows the runtime type of Item: an AdresaType writes Adresa and a
        /// string writes OstaliTipoviPP. Any other type makes XmlSerializer throw.
        /// </summary>
        [XmlElement("Adresa", typeof(AdresaType))]
        [XmlElement("OstaliTipoviPP", typeof(string))]
        public object Item;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public class AdresaType
    {
        public string Ulica;
        public string KucniBroj;
        public string KucniBrojDodatak;
        public string BrojPoste;
        public string Naselje;
        public string Opcina;
    }

    [XmlType(Namespace = SchemaNs.F73)]
    public enum OznakaSlijednostiType { P, N }

    [XmlType(Namespace = SchemaNs.F73)]
    public enum NacinPlacanjaType { G, K, C, T, O }

    [XmlType(Namespace = SchemaNs.F73)]
    public enum OznakaZatvaranjaType { Z }
}
