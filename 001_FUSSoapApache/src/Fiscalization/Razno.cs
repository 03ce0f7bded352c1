/*
 * Turns one semicolon-separated message of labelled, fixed-column lines into shared static data,
 * then checks that data and serializes one of three request kinds to XML: a business premise
 * request, a sales book (VKR) invoice request or an ordinary invoice request. SendOneInMsg drives
 * the flow: it resets per-message state, sends each line by its four-character label to a GetXxxx
 * parser, validates the collected values and builds the request, handing the premise case to
 * CallPprostor. AppParameters.sRetMsg is the single output channel, holding either an error text
 * starting with "ERROR" or, on success, the serialized XML. Parsers never stop the loop, so when
 * several lines fail, the last error written is the one kept.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using FUSSoapApache.Shema;

namespace FUSSoapApache.Fiscalization
{
    /// <summary>
    /// All state lives in static fields of other classes (AppParameters, ExchangeParameters,
    /// BusinessPremiseData, InvoiceHeaderData, ReceiptReferenceData, ReceiptData, VatRateData,
    /// FlatRateData), so every call shares data with the whole process and one message must finish
    /// before the next one starts.
    /// </summary>
    public static class Razno
    {
        /// <summary>
        /// Builds a local timestamp in year-month-dayThour:minute:second form, with no fraction or
        /// offset and every part zero-padded; hour 7, minute 5 and second 0 give "07:05:00" as the
        /// time part.
        /// </summary>
        public static string FormatirajDatumVrijeme(DateTime dtv)
        {
            // The alignment widths such as {0,4} and {1,2} pad only shorter text, and the D4 and
            // D2 formats already yield at least that many digits, so these widths never add
            // spaces.
            return string.Format("{0,4}-{1,2}-{2,2}T{3,2}:{4,2}:{5,2}",
                dtv.Year.ToString("D4"),
                dtv.Month.ToString("D2"),
                dtv.Day.ToString("D2"),
                dtv.Hour.ToString("D2"), 
                dtv.Minute.ToString("D2"),
                dtv.Second.ToString("D2")
                );
        }
        /// <summary>
        /// Supplies the header time of every request built here; because it reads DateTime.Now, the
        /// value is local machine time, not UTC.
        /// </summary>
        public static string DohvatiFormatiranoTrenutnoDatumVrijeme()
        {
            return FormatirajDatumVrijeme(DateTime.Now);
        }
        /// <summary>   ---  IN MESSAGE  ------
        /// </summary>   ---------------------
        public static void GetD169(string line)
        {
            // Format D169
            if (line.Length < 13)
            {
                // Every GetXxxx parser reads columns by absolute position: characters 0-3 hold the
                // label and data starts at index 4. A line that is too short only records this
                // error; SendOneInMsg keeps parsing the remaining lines and stops after the loop.
                AppParameters.sRetMsg = "ERROR format D169  ??";
                return;
            }
            // Columns 4-11 hold an eight-character tax number that must later equal the IDST value
            // before CallPprostor runs. The minimum length of 13 leaves at least one character for
            // the premise label read from index 12 onward.
            BusinessPremiseData.Oib = line.Substring(4, 8).Trim();
            BusinessPremiseData.OznakaPoslProstora = line.Substring(12, (line.Length - 12)).Trim();
            // Together with bDescRacun from D140, this flag picks the request kind: the premise
            // request is built only when D169 was seen and D140 was not.
            ExchangeParameters.bDescPProstora = true;
        }
        public static void GetD170(string line)
        {
            // 14 = label 4 + fixed fields 4 and 5 + at least one character of the open-ended third
            // field.
            if (line.Length < 14)
            {
                AppParameters.sRetMsg = "ERROR format D170  ??";
                return;
            }
            // Columns 4-7, 8-12 and 13 to the end; none of them is checked later, and CallPprostor
            // copies them into the property identifier as they are.
            BusinessPremiseData.sKatasStevPP = line.Substring(4, 4).Trim();
            BusinessPremiseData.sStevStavbePP = line.Substring(8, 5).Trim();
            BusinessPremiseData.sStevDelaStavbePP = line.Substring(13, (line.Length - 13)).Trim();
        }
        public static void GetD171(string line)
        {
            // 25 = label 4 + house number 10 + house number addition 10 + at least one character
            // of the street.
            if (line.Length < 25)
            {
                AppParameters.sRetMsg = "ERROR format D171  ??";
                return;
            }
            // Fixed ten-character fields at 4-13 and 14-23, street from 24 to the end; trimming
            // turns a right-padded "12" plus eight spaces into "12".
            BusinessPremiseData.KucniBroj = line.Substring(4, 10).Trim();
            BusinessPremiseData.DodatakNaKB = line.Substring(14, 10).Trim();
            BusinessPremiseData.Ulica = line.Substring(24, (line.Length - 24)).Trim();
        }
        public static void GetD172(string line)
        {
            // 49 = label 4 + postal code 4 + post name 40 + at least one character of the
            // settlement read from index 48.
            if (line.Length < 49)
            {
                AppParameters.sRetMsg = "ERROR format D172  ??";
                return;
            }
            // Unless D173 supplies another address type, CallPprostor requires postal code, post
            // name and settlement all to be non-empty after trimming.
            BusinessPremiseData.BrojPoste = line.Substring(4, 4).Trim();
            BusinessPremiseData.sPosta = line.Substring(8, 40).Trim();
            BusinessPremiseData.Naselje = line.Substring(48, (line.Length - 48)).Trim();
        }
        public static void GetD173(string line)
        {
            // Reads the single character at index 4; anything after it on a longer line is
            // ignored.
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D173  ??";
                return;
            }
            // A non-empty value switches CallPprostor to the other-address-type form, which blanks
            // every address field from D171 and D172.
            BusinessPremiseData.OstaliTipoviAdrese = line.Substring(4, 1).Trim();
        }
        public static void GetD174(string line)
        {
            // 14 = label plus the ten characters read from index 4; any further characters are
            // dropped.
            if (line.Length < 14)
            {
                AppParameters.sRetMsg = "ERROR format D174  ??";
                return;
            }
            // Kept as raw text; CallPprostor only checks that it is non-empty and sends it as
            // ValidityDate.
            BusinessPremiseData.DatumPocetkaPrimjene = line.Substring(4, 10).Trim();
        }
        public static void GetD175(string line)
        {
            // After trimming this field holds nothing or one character; CallPprostor accepts only
            // "Z" when a character is present and then marks the premise as closed.
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D175  ??";
                return;
            }
            BusinessPremiseData.OznakaZatvaranja = line.Substring(4, 1).Trim();
        }
        public static void GetD176(string line)
        {
            // 12 = label plus the eight characters at 4-11.
            if (line.Length < 12)
            {
                AppParameters.sRetMsg = "ERROR format D176  ??";
                return;
            }
            // When this is blank after trimming, CallPprostor sends the foreign software name from
            // D177 instead, so only one of the two reaches the request.
            BusinessPremiseData.sSoftwareIdstSlo = line.Substring(4, 8).Trim();
        }
        public static void GetD177(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D177  ??";
                return;
            }
            // Everything after the label; used only when the D176 tax number is blank.
            BusinessPremiseData.sStraniSoft = line.Substring(4, (line.Length - 4)).Trim();
        }
        public static void GetD178(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D178  ??";
                return;
            }
            // Copied to the premise request's SpecialNotes only when non-empty.
            BusinessPremiseData.SpecificnaNamjena = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// D140 mandatory
        /// </summary>
        public static void GetD140(string line)
        {
            // Format D140
            if (line.Length < 24)
            {
                // 24 = label 4 + flag 1 + numbering mark 1 + tax number 8 + ten characters of
                // date-time. The later check that DatVrijeme has at least ten characters runs on
                // the trimmed value, so padding spaces can still fail it.
                AppParameters.sRetMsg = "ERROR format D140  ??";
                return;
            }
            // Only the exact character "1" selects the sales book (VKR) path; any other character,
            // a space included, selects the ordinary invoice path.
            if (line.Substring(4, 1) == "1")
                InvoiceHeaderData.bVKR = true;
            else
                InvoiceHeaderData.bVKR = false;
            // Single character at index 5; the invoice path rejects it when empty and maps "C" to
            // numbering structure "C" and any other value to "B".
            InvoiceHeaderData.OznSlijed = line.Substring(5, 1).Trim();
            // Columns 6-13; SendOneInMsg requires this value to equal the IDST value.
            InvoiceHeaderData.Oib = line.Substring(6, 8).Trim();
            InvoiceHeaderData.DatVrijeme = line.Substring(14, (line.Length - 14)).Trim();
            // Once set, SendOneInMsg takes an invoice path even if D169 premise lines are also
            // present.
            ExchangeParameters.bDescRacun = true;
        }
        /// <summary>
        /// D141 mandatory
        /// </summary>
        public static void GetD141(string line)
        {
            // Format D141
            if (line.Length < 45)
            {
                // 45 = label 4 + two 20-character fields + at least one character of the invoice
                // number.
                AppParameters.sRetMsg = "ERROR format D141  ??";
                return;
            }
            // Premise mark at 4-23, device mark at 24-43, invoice number from 44. D142 writes the
            // same three ReceiptReferenceData fields, so whichever of D141 and D142 comes later in
            // the message wins.
            ReceiptReferenceData.OznPosPr = line.Substring(4, 20).Trim();
            ReceiptReferenceData.OznNapUr = line.Substring(24, 20).Trim();
            ReceiptReferenceData.BrOznRac = line.Substring(44, (line.Length - 44)).Trim();
        }
        /// <summary>
        /// D142 mandatory for InvoiceHeaderData.bVKR == true
        /// </summary>
        public static void GetD142(string line)
        {
            // Format D142
            if (line.Length < 39)
            {
                // 39 = label 4 + invoice number 20 + set number 2 + serial number 12 + at least
                // one character of the premise mark at index 38.
                AppParameters.sRetMsg = "ERROR format D142  ??";
                return;
            }
            // VKR mandatory
            ReceiptReferenceData.BrOznRac = line.Substring(4, 20).Trim();
            // The layout differs from D141: invoice number at 4-23, set number at 24-25, serial
            // number at 26-37, premise from 38. The VKR checks later need the set number to keep
            // both characters and the serial number all twelve after trimming, so these fields
            // must be filled to full width.
            ReceiptReferenceData.OznNapUr = line.Substring(24, 2).Trim();
            ReceiptReferenceData.bookSerNum = line.Substring(26, 12).Trim();
            ReceiptReferenceData.OznPosPr = line.Substring(38, (line.Length - 38)).Trim();
        }
        /// <summary>
        /// D143 optional
        /// </summary>
        public static void GetD143(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D143  ??";
                return;
            }
            // Optional; when empty, neither invoice request sets the customer VAT number.
            ReceiptData.CustemVatNum = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// D144 mandatory
        /// </summary>
        public static void GetD144(string line)
        {
            // 32 = label plus two 14-character amounts; the third amount, for returns, is
            // optional.
            if (line.Length < 32)
            {
                AppParameters.sRetMsg = "ERROR format D144 Za plačilo ??";
                return;
            }
            // Total amount at 4-17 and payment amount at 18-31, each passed through
            // AppHelpers.StrDec with 2; SendOneInMsg rejects the message when either result is
            // null or empty.
            ReceiptData.IznosUkupno = AppHelpers.StrDec(line.Substring(4, 14).Trim(), 2);
            ReceiptData.ZaPlacilo = AppHelpers.StrDec(line.Substring(18, 14).Trim(), 2);
            // A line of exactly 32 characters has no returns amount; the empty string then makes
            // both invoice builders mark ReturnsAmount as not specified.
            if (line.Length > 32)
                ReceiptData.ZaPovračil = AppHelpers.StrDec(line.Substring(32, line.Length - 32).Trim(), 2);
            else
                ReceiptData.ZaPovračil = "";
        }
        /// <summary>
        /// D145 optional
        /// </summary>
        public static void GetD145(string line)
        {
            // 8 = label plus at least four characters of seller tax number.
            if (line.Length < 8)
            {
                AppParameters.sRetMsg = "ERROR format D145 DA, če je račun izdan v tujem imenu ??";
                return;
            }
            // A non-empty seller tax number alone is enough to create the TaxesPerSeller block in
            // either invoice request.
            ReceiptData.SellerTaxNum = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// D146 mandatory if exists
        /// </summary>
        public static void GetD146(string line)
        {
            // iPDV counts the VAT rows already stored and is also the next index, so only rows 0
            // to 19 are accepted; a 21st D146 line records an error instead of writing a row.
            if (line.Length < 24 || ExchangeParameters.iPDV > 19)
            {
                AppParameters.sRetMsg = "ERROR format D146 DDV - stopnja + osnova + Znesek davka ??";
                return;
            }
            // Rate at columns 4-8, taxable base at 9-22, tax amount from 23 to the end; tmp1 is
            // only a scratch value shared by the amount parsers.
            ExchangeParameters.tmp1 = line.Substring(4, 5).Trim();
            VatRateData.Stopa[ExchangeParameters.iPDV] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            ExchangeParameters.tmp1 = line.Substring(9, 14).Trim();
            VatRateData.Osnovica[ExchangeParameters.iPDV] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            ExchangeParameters.tmp1 = line.Substring(23, (line.Length - 23)).Trim();
            VatRateData.Iznos[ExchangeParameters.iPDV] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            // Incrementing last keeps iPDV equal to the number of complete rows; the builders loop
            // i from 0 to iPDV - 1, so two D146 lines give iPDV 2 and two VAT entries in input
            // order.
            ExchangeParameters.iPDV++;
        }
        /// <summary>
        /// D147
        /// </summary>
        public static void GetD147(string line)
        {
            // Same layout and same 20-row limit as D146, counted by iPAU and stored in
            // FlatRateData.
            if (line.Length < 24 || ExchangeParameters.iPAU > 19)
            {
                AppParameters.sRetMsg = "ERROR format D147 PAU - stopnja + osnova + Znesek davka ??";
                return;
            }
            ExchangeParameters.tmp1 = line.Substring(4, 5).Trim();
            FlatRateData.Stopa[ExchangeParameters.iPAU] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            ExchangeParameters.tmp1 = line.Substring(9, 14).Trim();
            FlatRateData.Osnovica[ExchangeParameters.iPAU] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            ExchangeParameters.tmp1 = line.Substring(23, (line.Length - 23)).Trim();
            FlatRateData.Iznos[ExchangeParameters.iPAU] = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
            // Each accepted D147 line adds one FlatRateCompensation entry, in input order.
            ExchangeParameters.iPAU++;
        }
        /// <summary>
        /// D148 
        /// </summary>
        public static void GetD148(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D148 Ostali davki/dajatve ??";
                return;
            }
            // D148 to D152 share one shape: the amount is everything after the label, passed
            // through AppHelpers.StrDec with 2, and a non-empty result both creates the
            // TaxesPerSeller block and sets the matching amount with its Specified flag.
            ExchangeParameters.tmp1 = line.Substring(4, (line.Length - 4)).Trim();
            // Sent as OtherTaxesAmount.
            ReceiptData.OtherTaxesAmount = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
        }
        /// <summary>
        /// D149
        /// </summary>
        public static void GetD149(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D149 Vrednost oproščenih dobav ??";
                return;
            }
            ExchangeParameters.tmp1 = line.Substring(4, (line.Length - 4)).Trim();
            // Sent as ExemptVATTaxableAmount.
            ReceiptData.OprostDobav = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
        }
        /// <summary>
        /// D150
        /// </summary>
        public static void GetD150(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D150 Vrednost dobav po 76.a členu Zakona ??";
                return;
            }
            ExchangeParameters.tmp1 = line.Substring(4, (line.Length - 4)).Trim();
            // Sent as ReverseVATTaxableAmount.
            ReceiptData.dobavPo76ClZak = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
        }
        /// <summary>
        /// D151
        /// </summary>
        public static void GetD151(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D151 Vrednost neobdavčljivih dobav ??";
                return;
            }
            ExchangeParameters.tmp1 = line.Substring(4, (line.Length - 4)).Trim();
            // Sent as NontaxableAmount.
            ReceiptData.neondavDobav = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
        }
        /// <summary>
        /// D152
        /// </summary>
        public static void GetD152(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D152 Vrednost neobdavčljivih dobav ??";
                return;
            }
            ExchangeParameters.tmp1 = line.Substring(4, (line.Length - 4)).Trim();
            // Sent as SpecialTaxRulesAmount.
            ReceiptData.dobavPosebUred = AppHelpers.StrDec(ExchangeParameters.tmp1, 2);
        }
        /// <summary>
        /// D153
        /// </summary>
        public static void GetD153(string line)
        {
            // 12 = label plus at least eight characters of operator tax number.
            if (line.Length < 12)
            {
                AppParameters.sRetMsg = "ERROR format D153 Davčna številka osebe (operaterja) ??";
                return;
            }
            // Only the ordinary invoice path reads this: empty marks the operator as foreign,
            // otherwise the value becomes OperatorTaxNumber.
            ReceiptData.OibOper = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// D154
        /// </summary>
        public static void GetD154(string line)
        {
            // 36 = label plus at least 32 characters.
            if (line.Length < 36)
            {
                AppParameters.sRetMsg = "ERROR format D154 Zaščitna oznaka izdajatelja računa??";
                return;
            }
            // The ordinary invoice path overwrites this with the DZOI value before building, so
            // this content is not what gets sent.
            ReceiptData.ZastKod = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// D155
        /// </summary>
        public static void GetD155(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D155 Oznaka naknadnega posredovanja računa??";
                return;
            }
            // Only "1" after trimming turns on subsequent submission; "0", "Y" or any other text
            // leaves it false.
            string wk = line.Substring(4, (line.Length - 4)).Trim();
            if (wk == "1")
                ReceiptData.NakDost = true;
            else
                ReceiptData.NakDost = false;
        }
        /// <summary>
        /// D156
        /// </summary>
        public static void GetD156(string line)
        {
            // 83 = label 4 + three 20-character identifiers + at least 19 characters of issue
            // date-time read from index 64.
            if (line.Length < 83)
            {
                AppParameters.sRetMsg = "ERROR format D156 reference sprememba računa blagajne??";
                return;
            }
            // Set only after the length check, so a short D156 line leaves no reference behind;
            // SendOneInMsg rejects a message that carries both D156 and D157.
            ReceiptData.RefBlg = true;
            ReceiptData.RefBlgPP = line.Substring(4, 20).Trim();
            ReceiptData.RefBlgOznaka = line.Substring(24, 20).Trim();
            ReceiptData.RefBlgRacun = line.Substring(44, 20).Trim();
            ReceiptData.RefBlgDatTime = line.Substring(64, (line.Length - 64)).Trim();
        }
        /// <summary>
        /// D157
        /// </summary>
        public static void GetD157(string line)
        {
            // 39 = label 4 + 20 + 2 + 12 + at least one character of the date read from index 38,
            // the same widths as D142.
            if (line.Length < 39)
            {
                AppParameters.sRetMsg = "ERROR format D157 reference sprememba računa knjige VKR??";
                return;
            }
            // When set, both invoice builders add a ReferenceSalesBook element built from these
            // four values.
            ReceiptData.RefVkr = true;
            ReceiptData.RefVkrRacun = line.Substring(4, 20).Trim();
            ReceiptData.RefVkrSetBr = line.Substring(24, 2).Trim();
            ReceiptData.RefVkrSerijBr = line.Substring(26, 12).Trim();
            ReceiptData.RefVkrDatum = line.Substring(38, (line.Length - 38)).Trim();
        }
        /// <summary>
        /// D158 optional max 500
        /// </summary>
        public static void GetD158(string line)
        {
            if (line.Length < 5)
            {
                AppParameters.sRetMsg = "ERROR format D158 specifična namjena??";
                return;
            }
            // Copied to SpecialNotes in either invoice request when not null or empty.
            ReceiptData.SpecNamj = line.Substring(4, (line.Length - 4)).Trim();
        }
        /// <summary>
        /// An IDST line is required: without one sIdst stays empty and SendOneInMsg fails its
        /// length-8 check.
        /// </summary>
        public static void GetIDST(string line)
        {
            // mora biti poslan
            if (line.Length < 12)
            {
                // 12 = label plus at least eight characters; the exact length of eight is enforced
                // only after the loop.
                AppParameters.sRetMsg = "ERROR format IDŠT from PHP??";
                return;
            }
            AppParameters.sIdst = line.Substring(4, (line.Length - 4)).Trim();
            // An IDST value not found in AppParameters.sUsd is rejected here, though like every
            // parser error this message can still be replaced by a later line's error.
            if (AppParameters.sUsd.IndexOf(AppParameters.sIdst) < 0)
            {
                AppParameters.sRetMsg = "ERROR missing IDŠT PHP format??";
                return;
            }
        }
        public static void GetDZOI(string line)
        {
            // 36 = label plus 32 characters; only the ordinary invoice path needs sZoi, and it
            // must be exactly 32 characters after trimming.
            if (line.Length < 36)
            {
                AppParameters.sRetMsg = "ERROR format DZOI from PHP??";
                return;
            }
            // Characters past index 35 are ignored; the value is later copied into
            // ReceiptData.ZastKod and sent as ProtectedID.
            AppParameters.sZoi = line.Substring(4, 32).Trim();
        }
        /// <summary>
        /// =   M A I N   =======================
        /// </summary>
        /// ==============================================
        public static void SendOneInMsg(string sInMsg)
        {
            // Resets per-message state, parses every line, then validates and builds at most one
            // request or records an error. The caller reads the outcome from
            // AppParameters.sRetMsg: text starting with "ERROR", or the XML itself.
            int i, iMax;

            // Must come first, because every later step treats a non-empty sRetMsg as the sign
            // that an error has occurred.
            AppParameters.sRetMsg = string.Empty;
            // Both flags start false so that only lines of this message can choose the premise or
            // invoice path.
            ExchangeParameters.bDescRacun = false;
            ExchangeParameters.bDescPProstora = false;
            // These calls run before any line is parsed, so whatever they reset is refilled only
            // from this message's lines.
            AppHelpers.ClearRacunParams();
            AppHelpers.Clear_rpro();

            // Cleared because the later checks take the length of sZoi and sIdst as proof that a
            // DZOI or IDST line arrived.
            AppParameters.sZoi = string.Empty;
            AppParameters.sIdst = string.Empty;

            string line = string.Empty;
            string sLABEL = string.Empty;

            // Put entery to List
            string[] asInLine = sInMsg.Split(';');
            // Splitting on ';' means no field value can contain a semicolon. An empty input yields
            // one empty element, which the loop skips, and the message then fails the IDST length
            // check.
            iMax = asInLine.Length;
            if (iMax < 1)
            {
                AppParameters.sRetMsg = "ERROR no any in data exist??";
                return;
            }
            // Loop thru list
            for (i = 0; i < iMax; i++)
            {
                // Trimming removes leading spaces before the label, but also trailing padding, so
                // a line padded with spaces only up to a parser's minimum length can fall below
                // it.
                line = asInLine[i].Trim();
                // Lines shorter than a label, and lines starting with '#', are skipped as
                // comments.
                if (line.Length < 4 || line[0] == '#')
                    continue;
                // Labels are compared case-sensitively and unknown labels are ignored. A repeated
                // label runs its parser again, overwriting single values or adding another D146 or
                // D147 row.
                sLABEL = line.Substring(0, 4);
                if (sLABEL == "D140") GetD140(line);
                else if (sLABEL == "D141") GetD141(line);
                else if (sLABEL == "D142") GetD142(line);
                else if (sLABEL == "D143") GetD143(line);
                else if (sLABEL == "D144") GetD144(line);
                else if (sLABEL == "D145") GetD145(line);
                else if (sLABEL == "D146") GetD146(line);
                else if (sLABEL == "D147") GetD147(line);
                else if (sLABEL == "D148") GetD148(line);
                else if (sLABEL == "D149") GetD149(line);
                else if (sLABEL == "D150") GetD150(line);
                else if (sLABEL == "D151") GetD151(line);
                else if (sLABEL == "D152") GetD152(line);
                else if (sLABEL == "D153") GetD153(line);
                else if (sLABEL == "D154") GetD154(line);
                else if (sLABEL == "D155") GetD155(line);
                else if (sLABEL == "D156") GetD156(line);
                else if (sLABEL == "D157") GetD157(line);
                else if (sLABEL == "D158") GetD158(line);
                else if (sLABEL == "D169") GetD169(line);
                else if (sLABEL == "D170") GetD170(line);
                else if (sLABEL == "D171") GetD171(line);
                else if (sLABEL == "D172") GetD172(line);
                else if (sLABEL == "D173") GetD173(line);
                else if (sLABEL == "D174") GetD174(line);
                else if (sLABEL == "D175") GetD175(line);
                else if (sLABEL == "D176") GetD176(line);
                else if (sLABEL == "D177") GetD177(line);
                else if (sLABEL == "D178") GetD178(line);
                else if (sLABEL == "DZOI") GetDZOI(line);
                else if (sLABEL == "IDST") GetIDST(line);
            }
            // Any parser error ends the call here, before validation, with the last error message
            // written during the loop.
            if (AppParameters.sRetMsg.Length > 0)
                return;
            // Validation is one else-if chain, so only the first failing check is reported; the
            // IDST value must be exactly eight characters before anything else is considered.
            if (AppParameters.sIdst.Length != 8)
                AppParameters.sRetMsg = "ERROR LEN(IDŠT) != 8 ??";
            else if (!ExchangeParameters.bDescRacun && ExchangeParameters.bDescPProstora)
            {
                // Premise branch, taken only when D169 arrived without D140; the IDST value must
                // equal the tax number from D169 columns 4-11.
                if (AppParameters.sIdst != BusinessPremiseData.Oib)
                    AppParameters.sRetMsg = "ERROR IDŠT certifikata ne odgovara deskriptoru D169 ??";
                else
                    CallPprostor();  // D169-178 callPP
            }
            else if (AppParameters.sIdst != InvoiceHeaderData.Oib)
                AppParameters.sRetMsg = "ERROR IDŠT certifikata ne odgovara deskriptoru D140 ??";
            else if (InvoiceHeaderData.Oib.Length != 8)
                AppParameters.sRetMsg = "ERROR IDŠT Davčna številka zavezanca ??";
            else if (InvoiceHeaderData.DatVrijeme.Length < 10)
                AppParameters.sRetMsg = "ERROR  Datum računov ??";
            else if (string.IsNullOrEmpty(ReceiptData.IznosUkupno))
                AppParameters.sRetMsg = "ERROR Ni začel skupni znesek računov ??";
            else if (string.IsNullOrEmpty(ReceiptData.ZaPlacilo))
                AppParameters.sRetMsg = "ERROR Ni začel skupni znesek za plačilo ??";
            else if (ReceiptData.RefVkr && ReceiptData.RefBlg)
                AppParameters.sRetMsg = "ERROR reference deskritor spremebe računa  ??";
            else if (InvoiceHeaderData.bVKR)
            {   // Begin VeziranaKnjigaRacun ===============================
                // Sales book branch, chosen by a "1" at D140 index 4. It needs a non-empty invoice
                // number, a set number of at least two and a serial number of at least twelve
                // characters, and a premise mark, all in the D142 widths.
                if (ReceiptReferenceData.BrOznRac.Length == 0)
                    AppParameters.sRetMsg = "ERROR Zaporedna številka računa ??";
                else if (ReceiptReferenceData.OznNapUr.Length < 2)
                    AppParameters.sRetMsg = "ERROR Številka seta računa iz vezane knjige računov Min=2 ??";
                else if (ReceiptReferenceData.bookSerNum.Length < 12)
                    AppParameters.sRetMsg = "ERROR Serijska številka vezane knjige računov Min=12 ??";
                else if (ReceiptReferenceData.OznPosPr.Length == 0)
                    AppParameters.sRetMsg = "ERROR VKR Poslovni prostor ? ??";
                else
                {
                    // The sales book request carries no ProtectedID, operator or subsequent-submit
                    // data; only the ordinary invoice branch sets those.
                    SalesBookType salesBook = new SalesBookType();
                    salesBook.TaxNumber = InvoiceHeaderData.Oib;
                    salesBook.IssueDate = InvoiceHeaderData.DatVrijeme; // needed only date

                    SalesBookIdentifierType vkrId = new SalesBookIdentifierType();
                    vkrId.InvoiceNumber = ReceiptReferenceData.BrOznRac;
                    vkrId.SetNumber = ReceiptReferenceData.OznNapUr;
                    vkrId.SerialNumber = ReceiptReferenceData.bookSerNum;
                    salesBook.SalesBookIdentifier = vkrId;

                    salesBook.BusinessPremiseID = ReceiptReferenceData.OznPosPr;

                    // Optional values follow one pattern: the value is assigned and its Specified
                    // flag set only when the source string is non-empty, so the flag tells the
                    // serializer which optional values exist.
                    if (ReceiptData.CustemVatNum.Length > 0)
                    {
                        salesBook.CustomerVATNumber = ReceiptData.CustemVatNum;
                        salesBook.CustomerVATNumberSpecified = true;
                    }

                    salesBook.InvoiceAmount = ReceiptData.IznosUkupno;
                    // ReturnsAmountSpecified is set in both cases, the false case covering a D144
                    // line of exactly 32 characters.
                    if (ReceiptData.ZaPovračil.Length > 0)
                    {
                        salesBook.ReturnsAmount = ReceiptData.ZaPovračil;
                        salesBook.ReturnsAmountSpecified = true;
                    }
                    else
                        salesBook.ReturnsAmountSpecified = false;
                    salesBook.PaymentAmount = ReceiptData.ZaPlacilo;
                    // Create and initialize root element
                    InvoiceRequest request;
                    HeaderType header;
                    string sTmp;
                    XmlDocument tmpRoot;
                    // SellerTaxNum && TaxesPerSeller data
                    if (ReceiptData.SellerTaxNum.Length > 0 || ExchangeParameters.iPDV > 0 || ExchangeParameters.iPAU > 0 || ReceiptData.OtherTaxesAmount.Length > 0 || ReceiptData.OprostDobav.Length > 0 ||
                        ReceiptData.dobavPo76ClZak.Length > 0 || ReceiptData.neondavDobav.Length > 0 || ReceiptData.dobavPosebUred.Length > 0)
                    {
                        // The outer condition lists the same eight tests as the inner blocks, so
                        // whenever this block runs, at least one inner block assigns daps to
                        // TaxesPerSeller; repeated assignments only point to the same object
                        // again. With none of the eight present, no TaxesPerSeller element is
                        // created.
                        TaxesPerSellerType daps = new TaxesPerSellerType();
                        if (ReceiptData.SellerTaxNum.Length > 0)
                        {
                            daps.SellerTaxNumber = ReceiptData.SellerTaxNum;
                            salesBook.TaxesPerSeller = daps;
                        }
                        if (ExchangeParameters.iPDV > 0)
                        {
                            // VAT rows go out in D146 order, indices 0 to iPDV - 1.
                            for (i = 0; i < ExchangeParameters.iPDV; i++)
                            {
                                VATType vat = new VATType();
                                vat.TaxRate = VatRateData.Stopa[i];
                                vat.TaxableAmount = VatRateData.Osnovica[i];
                                vat.TaxAmount = VatRateData.Iznos[i];
                                daps.VAT.Add(vat);
                                salesBook.TaxesPerSeller = daps;
                            }
                        }
                        if (ExchangeParameters.iPAU > 0)
                        {
                            // Flat-rate rows go out in D147 order, indices 0 to iPAU - 1.
                            for (i = 0; i < ExchangeParameters.iPAU; i++)
                            {
                                FlatRateCompensationType pau = new FlatRateCompensationType();
                                pau.FlatRateRate = FlatRateData.Stopa[i];
                                pau.FlatRateTaxableAmount = FlatRateData.Osnovica[i];
                                pau.FlatRateAmount = FlatRateData.Iznos[i];
                                daps.FlatRateCompensation.Add(pau);
                                salesBook.TaxesPerSeller = daps;
                            }
                        }
                        if (ReceiptData.OtherTaxesAmount.Length > 0)
                        {
                            daps.OtherTaxesAmount = ReceiptData.OtherTaxesAmount;
                            daps.OtherTaxesAmountSpecified = true;
                            salesBook.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.OprostDobav.Length > 0)
                        {
                            daps.ExemptVATTaxableAmount = ReceiptData.OprostDobav;
                            daps.ExemptVATTaxableAmountSpecified = true;
                            salesBook.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.dobavPo76ClZak.Length > 0)
                        {
                            daps.ReverseVATTaxableAmount = ReceiptData.dobavPo76ClZak;
                            daps.ReverseVATTaxableAmountSpecified = true;
                            salesBook.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.neondavDobav.Length > 0)
                        {
                            daps.NontaxableAmount = ReceiptData.neondavDobav;
                            daps.NontaxableAmountSpecified = true;
                            salesBook.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.dobavPosebUred.Length > 0)
                        {
                            daps.SpecialTaxRulesAmount = ReceiptData.dobavPosebUred;
                            daps.SpecialTaxRulesAmountSpecified = true;
                            salesBook.TaxesPerSeller = daps;
                        }
                    }
                    // ---------------
                    if (ReceiptData.RefBlg)
                    {
                        // Reference to an earlier cash-register invoice from D156; the chain above
                        // already rejects having it together with ReferenceSalesBook.
                        salesBook.ReferenceInvoiceSpecified = true;
                        SalesBookTypeReferenceInvoice refer = new SalesBookTypeReferenceInvoice();
                        refer.ReferenceInvoiceIssueDateTime = ReceiptData.RefBlgDatTime;
                        salesBook.ReferenceInvoice = refer;
                        IdentifierType referId = new IdentifierType();
                        referId.BusinessPremiseID = ReceiptData.RefBlgPP;
                        referId.ElectronicDeviceID = ReceiptData.RefBlgOznaka;
                        referId.InvoiceNumber = ReceiptData.RefBlgRacun;
                        salesBook.ReferenceInvoice.ReferenceInvoiceIdentifier = referId;
                    }
                    else
                        salesBook.ReferenceInvoiceSpecified = false;
                    // ---------------
                    if (ReceiptData.RefVkr)
                    {
                        // Reference to an earlier sales book invoice from D157.
                        salesBook.ReferenceSalesBookSpecified = true;
                        SalesBookTypeReferenceSalesBook refVkr = new SalesBookTypeReferenceSalesBook();
                        refVkr.ReferenceSalesBookIssueDate = ReceiptData.RefVkrDatum;
                        salesBook.ReferenceSalesBook = refVkr;
                        SalesBookIdentifierType refVkrId = new SalesBookIdentifierType();
                        refVkrId.InvoiceNumber = ReceiptData.RefVkrRacun;
                        refVkrId.SetNumber = ReceiptData.RefVkrSetBr;
                        refVkrId.SerialNumber = ReceiptData.RefVkrSerijBr;
                        salesBook.ReferenceSalesBook.ReferenceSalesBookIdentifier = refVkrId;
                    }
                    else
                        salesBook.ReferenceSalesBookSpecified = false;
                    // ---------------
                    if (!string.IsNullOrEmpty(ReceiptData.SpecNamj))
                        salesBook.SpecialNotes = ReceiptData.SpecNamj;
                    // =====
                    request = new InvoiceRequest();
                    // All three request kinds use Id "data" and a header with the current local
                    // time and a fresh GUID as MessageID, so two calls with identical input still
                    // produce different XML.
                    request.Id = "data";
                    request.Item = salesBook;
                    header = new HeaderType();
                    header.DateTime = DohvatiFormatiranoTrenutnoDatumVrijeme();
                    header.MessageID = System.Guid.NewGuid().ToString();
                    request.Header = header;
                    // --- SerializeData -------
                    sTmp = string.Empty;
                    try
                    {
                        // Serialization errors are caught and turned into an error message instead
                        // of reaching the caller.
                        sTmp = request.Serialize(); // Create Xml data
                    }
                    catch (Exception ex)
                    {
                        AppParameters.sRetMsg = "ERROR Racun Serialize() Exception: " + ex.Message;
                    }
                    // sRetMsg was empty on entry to this branch, so a non-empty value here can
                    // only come from the catch block above.
                    if (AppParameters.sRetMsg.Length > 0)
                        return;
                    if (string.IsNullOrEmpty(sTmp))
                    {
                        AppParameters.sRetMsg = "ERROR XML Serialize(), no any data created ??";
                        return;
                    }
                    // Loading the produced text into an XmlDocument checks that it is well-formed;
                    // if LoadXml throws, the exception text is returned instead of the XML.
                    tmpRoot = new XmlDocument();
                    try
                    {
                        tmpRoot.LoadXml(sTmp);
                    }
                    catch (Exception ex)
                    {
                        AppParameters.sRetMsg = "ERROR Racun LoadXml() Exception: " + ex.Message;
                    }
                    if (AppParameters.sRetMsg.Length > 0)
                        return;
                    // On success the return channel holds the XML request itself, not a status
                    // text.
                    AppParameters.sRetMsg = sTmp;
                }
            } // end VeziranaKnjigaRacun =====
            else
            {    // Begin Racun =============================
                // Ordinary invoice branch; only this branch needs the 32-character DZOI value, a
                // numbering mark and the premise, device and invoice identifiers.
                if (AppParameters.sZoi.Length != 32)
                    AppParameters.sRetMsg = "ERROR DZOI Apache from ??";
                else if (InvoiceHeaderData.OznSlijed.Length < 1)
                    AppParameters.sRetMsg = "ERROR Način dodelitve številke računa ??";
                else if (ReceiptReferenceData.BrOznRac.Length == 0)
                    AppParameters.sRetMsg = "ERROR Zaporedna številka računa ??";
                else if (ReceiptReferenceData.OznNapUr.Length == 0)
                    AppParameters.sRetMsg = "ERROR Številka blagajni ??";
                else if (ReceiptReferenceData.OznPosPr.Length == 0)
                    AppParameters.sRetMsg = "ERROR Oznaka poslovnog prostora ??";
                else
                {
                    // Build Message -----
                    InvoiceType invoice = new InvoiceType();
                    // DatVrijeme passes on as received from D140; only its length of at least ten
                    // characters was checked.
                    invoice.TaxNumber = InvoiceHeaderData.Oib;
                    invoice.IssueDateTime = InvoiceHeaderData.DatVrijeme;
                    // Only an exact "C" keeps structure "C"; every other non-empty mark, such as
                    // "B" or "X", becomes "B".
                    if (InvoiceHeaderData.OznSlijed == "C")
                        invoice.NumberingStructure = "C";
                    else
                        invoice.NumberingStructure = "B";

                    IdentifierType invoiceId = new IdentifierType();
                    invoiceId.BusinessPremiseID = ReceiptReferenceData.OznPosPr;
                    // Here OznNapUr is the electronic device identifier, while the sales book
                    // branch sends the same field as the set number.
                    invoiceId.ElectronicDeviceID = ReceiptReferenceData.OznNapUr;
                    invoiceId.InvoiceNumber = ReceiptReferenceData.BrOznRac;
                    invoice.InvoiceIdentifier = invoiceId;

                    if (ReceiptData.CustemVatNum.Length > 0)
                    {
                        invoice.CustomerVATNumber = ReceiptData.CustemVatNum;
                        invoice.CustomerVATNumberSpecified = true;
                    }
                    invoice.InvoiceAmount = ReceiptData.IznosUkupno;
                    if (ReceiptData.ZaPovračil.Length > 0)
                    {
                        invoice.ReturnsAmount = ReceiptData.ZaPovračil;
                        invoice.ReturnsAmountSpecified = true;
                    }
                    else
                        invoice.ReturnsAmountSpecified = false;
                    invoice.PaymentAmount = ReceiptData.ZaPlacilo;
                    // Create and initialize root element
                    InvoiceRequest request;
                    HeaderType header;
                    string sTmp;
                    XmlDocument tmpRoot;
                    // SellerTaxNum && TaxesPerSeller data
                    if (ReceiptData.SellerTaxNum.Length > 0 || ExchangeParameters.iPDV > 0 || ExchangeParameters.iPAU > 0 || ReceiptData.OtherTaxesAmount.Length > 0 || ReceiptData.OprostDobav.Length > 0 ||
                        ReceiptData.dobavPo76ClZak.Length > 0 || ReceiptData.neondavDobav.Length > 0 || ReceiptData.dobavPosebUred.Length > 0)
                    {
                        // Built exactly as in the sales book branch, with invoice in place of
                        // salesBook.
                        TaxesPerSellerType daps = new TaxesPerSellerType();
                        if (ReceiptData.SellerTaxNum.Length > 0)
                        {
                            daps.SellerTaxNumber = ReceiptData.SellerTaxNum;
                            invoice.TaxesPerSeller = daps;
                        }
                        if (ExchangeParameters.iPDV > 0)
                        {
                            for (i = 0; i < ExchangeParameters.iPDV; i++)
                            {
                                VATType vat = new VATType();
                                vat.TaxRate = VatRateData.Stopa[i];
                                vat.TaxableAmount = VatRateData.Osnovica[i];
                                vat.TaxAmount = VatRateData.Iznos[i];
                                daps.VAT.Add(vat);
                                invoice.TaxesPerSeller = daps;
                            }
                        }
                        if (ExchangeParameters.iPAU > 0)
                        {
                            for (i = 0; i < ExchangeParameters.iPAU; i++)
                            {
                                FlatRateCompensationType pau = new FlatRateCompensationType();
                                pau.FlatRateRate = FlatRateData.Stopa[i];
                                pau.FlatRateTaxableAmount = FlatRateData.Osnovica[i];
                                pau.FlatRateAmount = FlatRateData.Iznos[i];
                                daps.FlatRateCompensation.Add(pau);
                                invoice.TaxesPerSeller = daps;
                            }
                        }
                        if (ReceiptData.OtherTaxesAmount.Length > 0)
                        {
                            daps.OtherTaxesAmount = ReceiptData.OtherTaxesAmount;
                            daps.OtherTaxesAmountSpecified = true;
                            invoice.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.OprostDobav.Length > 0)
                        {
                            daps.ExemptVATTaxableAmount = ReceiptData.OprostDobav;
                            daps.ExemptVATTaxableAmountSpecified = true;
                            invoice.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.dobavPo76ClZak.Length > 0)
                        {
                            daps.ReverseVATTaxableAmount = ReceiptData.dobavPo76ClZak;
                            daps.ReverseVATTaxableAmountSpecified = true;
                            invoice.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.neondavDobav.Length > 0)
                        {
                            daps.NontaxableAmount = ReceiptData.neondavDobav;
                            daps.NontaxableAmountSpecified = true;
                            invoice.TaxesPerSeller = daps;
                        }
                        if (ReceiptData.dobavPosebUred.Length > 0)
                        {
                            daps.SpecialTaxRulesAmount = ReceiptData.dobavPosebUred;
                            daps.SpecialTaxRulesAmountSpecified = true;
                            invoice.TaxesPerSeller = daps;
                        }
                    }
                    // ---------------
                    if (ReceiptData.OibOper.Length == 0)
                    {
                        // An empty OibOper, with no D153 line or a blank one, marks the operator
                        // as foreign; otherwise the operator tax number is sent and
                        // ForeignOperator is left unspecified.
                        invoice.ForeignOperator = true;
                        invoice.ForeignOperatorSpecified = true;
                    }
                    else
                    {
                        invoice.OperatorTaxNumber = ReceiptData.OibOper;
                        invoice.ForeignOperatorSpecified = false;
                    }
                    // The DZOI value replaces whatever D154 stored and is written back to
                    // ReceiptData.ZastKod before being sent as ProtectedID.
                    ReceiptData.ZastKod = AppParameters.sZoi;
                    invoice.ProtectedID = ReceiptData.ZastKod;
                    // SubsequentSubmit is sent only when D155 carried "1"; otherwise it is left
                    // out entirely rather than sent as false.
                    if (ReceiptData.NakDost)
                    {
                        invoice.SubsequentSubmit = true;
                        invoice.SubsequentSubmitSpecified = true;
                    }
                    else
                        invoice.SubsequentSubmitSpecified = false;
                    // ---------------
                    if (ReceiptData.RefBlg)
                    {
                        invoice.ReferenceInvoiceSpecified = true;
                        InvoiceTypeReferenceInvoice refer = new InvoiceTypeReferenceInvoice();
                        refer.ReferenceInvoiceIssueDateTime = ReceiptData.RefBlgDatTime;
                        invoice.ReferenceInvoice = refer;
                        IdentifierType referId = new IdentifierType();
                        referId.BusinessPremiseID = ReceiptData.RefBlgPP;
                        referId.ElectronicDeviceID = ReceiptData.RefBlgOznaka;
                        referId.InvoiceNumber = ReceiptData.RefBlgRacun;
                        invoice.ReferenceInvoice.ReferenceInvoiceIdentifier = referId;
                    }
                    else
                        invoice.ReferenceInvoiceSpecified = false;
                    // ---------------
                    if (ReceiptData.RefVkr)
                    {
                        invoice.ReferenceSalesBookSpecified = true;
                        InvoiceTypeReferenceSalesBook refVkr = new InvoiceTypeReferenceSalesBook();
                        refVkr.ReferenceSalesBookIssueDate = ReceiptData.RefVkrDatum;
                        invoice.ReferenceSalesBook = refVkr;
                        SalesBookIdentifierType refVkrId = new SalesBookIdentifierType();
                        refVkrId.InvoiceNumber = ReceiptData.RefVkrRacun;
                        refVkrId.SetNumber = ReceiptData.RefVkrSetBr;
                        refVkrId.SerialNumber = ReceiptData.RefVkrSerijBr;
                        invoice.ReferenceSalesBook.ReferenceSalesBookIdentifier = refVkrId;
                    }
                    else
                        invoice.ReferenceSalesBookSpecified = false;
                    // ---------------
                    if (!string.IsNullOrEmpty(ReceiptData.SpecNamj))
                        invoice.SpecialNotes = ReceiptData.SpecNamj;
                    // =====
                    request = new InvoiceRequest();
                    // Same header, serialization and well-formedness steps as the sales book
                    // branch; only the request item differs.
                    request.Id = "data";
                    request.Item = invoice;
                    header = new HeaderType();
                    header.DateTime = DohvatiFormatiranoTrenutnoDatumVrijeme();
                    header.MessageID = Guid.NewGuid().ToString();
                    request.Header = header;
                    // --- SerializeData -------
                    sTmp = string.Empty;
                    try
                    {
                        sTmp = request.Serialize(); // Create Xml data
                    }
                    catch (Exception ex)
                    {
                        AppParameters.sRetMsg = "ERROR Racun Serialize() Exception: " + ex.Message;
                    }
                    if (AppParameters.sRetMsg.Length > 0)
                        return;
                    if (string.IsNullOrEmpty(sTmp))
                    {
                        AppParameters.sRetMsg = "ERROR XML Serialize(), no any data created ??";
                        return;
                    }
                    tmpRoot = new XmlDocument();
                    try
                    {
                        tmpRoot.LoadXml(sTmp);
                    }
                    catch (Exception ex)
                    {
                        AppParameters.sRetMsg = "ERROR Racun LoadXml() Exception: " + ex.Message;
                    }
                    if (AppParameters.sRetMsg.Length > 0)
                        return;
                    // On success sRetMsg holds the invoice request XML.
                    AppParameters.sRetMsg = sTmp;
                }
            } // end Racun
        }   // end SendOneInMsg

        /// <summary>
        /// Builds the business premise request from BusinessPremiseData. SendOneInMsg calls it only
        /// when no error was recorded and the IDST value matched D169, so sRetMsg is empty on
        /// entry; the checks after serialization rely on that, since they treat any non-empty
        /// sRetMsg as failure.
        /// </summary>
        public static void CallPprostor()
        {
            // -----------
            if (BusinessPremiseData.OznakaPoslProstora.Length == 0)
            {
                // The premise label from D169 index 12 onward is required.
                AppParameters.sRetMsg = "ERROR Oznaka poslovnega prostora ??"; return;
            }
            // ===  Ispuna je potrebna za svaki od slijedeća tri slučaja:
            if (BusinessPremiseData.OstaliTipoviAdrese.Length > 0)
            {
                // With another address type from D173, all address fields are blanked, so values
                // from D171 and D172 are discarded and the address is neither checked nor sent.
                BusinessPremiseData.Ulica = BusinessPremiseData.KucniBroj = BusinessPremiseData.DodatakNaKB = BusinessPremiseData.BrojPoste = BusinessPremiseData.Naselje = BusinessPremiseData.sPosta = string.Empty;
            }
            else
            {
                // Without another address type, street, house number, postal code, settlement and
                // post name are all required; only the house number addition may be empty.
                if (BusinessPremiseData.Ulica.Length == 0 || BusinessPremiseData.KucniBroj.Length == 0 || BusinessPremiseData.BrojPoste.Length == 0 || BusinessPremiseData.Naselje.Length == 0 || BusinessPremiseData.sPosta.Length == 0)
                {
                    AppParameters.sRetMsg = "ERROR Naslov ni v celoti izpolnjen ??";
                    return;
                }
            }
            // The validity date from D174 is required.
            if (BusinessPremiseData.DatumPocetkaPrimjene.Length == 0)
            {
                AppParameters.sRetMsg = "ERROR Datum začetka veljavnosti podatkov o poslovnem prostoru ??"; return;
            }
            // D175 stores at most one character, so this accepts an empty mark (premise not
            // closed) or "Z"; any other single character is rejected.
            if (BusinessPremiseData.OznakaZatvaranja.Length == 1 && BusinessPremiseData.OznakaZatvaranja != "Z")
            {
                AppParameters.sRetMsg = "ERROR Vpiše se podatek o zaprtju poslovnega prostora, če gre za trajno zaprtje < Z > ??"; return;
            }
            // Create Xml -------------
            BusinessPremiseType businessPremise = new BusinessPremiseType();
            businessPremise.TaxNumber = BusinessPremiseData.Oib;
            businessPremise.BusinessPremiseID = BusinessPremiseData.OznakaPoslProstora;

            BPIdentifierType bPIdentifier = new BPIdentifierType();
            // Either branch fills bPIdentifier.Item: a one-character string for another address
            // type, or a RealEstateBPType holding the property identifier and the address.
            if (BusinessPremiseData.OstaliTipoviAdrese.Trim().Length > 0)
            {
                // The field already holds a single character from D173, so Substring(0, 1) keeps
                // it as it is.
                bPIdentifier.Item = BusinessPremiseData.OstaliTipoviAdrese.Substring(0, 1);
            }
            else
            {
                RealEstateBPType realEstate = new RealEstateBPType();
                PropertyIDType propertyID = new PropertyIDType();
                // Property identifier values from D170 are copied without any check.
                propertyID.CadastralNumber = BusinessPremiseData.sKatasStevPP;
                propertyID.BuildingNumber = BusinessPremiseData.sStevStavbePP;
                propertyID.BuildingSectionNumber = BusinessPremiseData.sStevDelaStavbePP;
                realEstate.PropertyID = propertyID;
                AddressType address = new AddressType();
                // Address parts are assigned only when non-empty; after the checks above, only
                // HouseNumberAdditional can stay unset here.
                if (BusinessPremiseData.Ulica.Length > 0) address.Street = BusinessPremiseData.Ulica;
                if (BusinessPremiseData.KucniBroj.Length > 0) address.HouseNumber = BusinessPremiseData.KucniBroj;
                if (BusinessPremiseData.DodatakNaKB.Length > 0) address.HouseNumberAdditional = BusinessPremiseData.DodatakNaKB;
                if (BusinessPremiseData.Naselje.Length > 0) address.Community = BusinessPremiseData.Naselje;
                if (BusinessPremiseData.sPosta.Length > 0) address.City = BusinessPremiseData.sPosta;
                if (BusinessPremiseData.BrojPoste.Length > 0) address.PostalCode = BusinessPremiseData.BrojPoste;
                realEstate.Address = address;
                bPIdentifier.Item = realEstate;
            }
            businessPremise.BPIdentifier = bPIdentifier;

            businessPremise.ValidityDate = BusinessPremiseData.DatumPocetkaPrimjene;
            // ClosingTag is specified only for "Z"; an empty closing mark leaves it out.
            if (BusinessPremiseData.OznakaZatvaranja == "Z")
            {
                businessPremise.ClosingTag = ClosingTagType.Z;
                businessPremise.ClosingTagSpecified = true;
            }
            // A blank D176 tax number selects the foreign supplier name from D177; clearing the
            // other field keeps BusinessPremiseData matching what was sent, with only one of the
            // two set.
            if (BusinessPremiseData.sSoftwareIdstSlo.Trim().Length == 0)
            {
                BusinessPremiseData.sSoftwareIdstSlo = "";
                SoftwareSupplierType supplier = new SoftwareSupplierType();
                supplier.NameForeign = BusinessPremiseData.sStraniSoft;
                businessPremise.SoftwareSupplier = supplier;
            }
            else
            {
                BusinessPremiseData.sStraniSoft = "";
                SoftwareSupplierType supplier = new SoftwareSupplierType();
                supplier.TaxNumber = BusinessPremiseData.sSoftwareIdstSlo;
                businessPremise.SoftwareSupplier = supplier;
            }

            if (BusinessPremiseData.SpecificnaNamjena.Length > 0)
                businessPremise.SpecialNotes = BusinessPremiseData.SpecificnaNamjena;

            // Create and initialize root element
            BusinessPremiseRequest request = new BusinessPremiseRequest();
            // Same header, serialization and XML check as the invoice paths, with
            // BusinessPremiseRequest as the root.
            request.Id = "data";
            request.BusinessPremise = businessPremise;
            HeaderType header = new HeaderType();
            header.DateTime = DohvatiFormatiranoTrenutnoDatumVrijeme();
            header.MessageID = Guid.NewGuid().ToString();
            request.Header = header;
            // --- SerializeData -------
            string sTmp = string.Empty;
            try
            {
                sTmp = request.Serialize(); // Create Xml data
            }
            catch (Exception ex)
            {
                AppParameters.sRetMsg = "ERROR Serialize() Exception: " + ex.Message;
            }
            // sRetMsg was empty on entry, so a non-empty value here can only come from the catch
            // block above.
            if (AppParameters.sRetMsg.Length > 0)
                return;
            if (string.IsNullOrEmpty(sTmp))
            {
                AppParameters.sRetMsg = "ERROR XML Serialize(), no any data created ??";
                return;
            }
            XmlDocument tmpRoot = new XmlDocument();
            try
            {
                tmpRoot.LoadXml(sTmp);
            }
            catch (Exception ex)
            {
                AppParameters.sRetMsg = "ERROR LoadXml() Exception: " + ex.Message;
            }
            if (AppParameters.sRetMsg.Length > 0)
                return;
            // On success sRetMsg holds the premise request XML.
            AppParameters.sRetMsg = sTmp;
        }
    } // END CLASS

} // END NAMESPACE
