/*
 * Turns a semicolon-separated message of fixed-width descriptor lines into request XML and returns
 * the result through AppParams.sRetMsg. SendOneInMsg clears the shared static state and sends each
 * line, by its four-character tag, to a GetDxxx parser. Each parser slices fixed columns into
 * PremisesData, ReceiptFileData, InvoiceHeaderData, ReceiptData, the tax and fee tables, and the
 * ExportParams counters. A message with a D160 line but no D100 line becomes a business premises
 * request through CallPprostor; any other message is checked and built as a receipt request, then
 * serialized and reloaded. Errors and the final XML share the sRetMsg field. DodajSoapEnvelope
 * separately wraps a loaded document in a SOAP body.
 */
using System;
using System.Xml;
using PUSSoapApache.Schema;
using System.Globalization;

namespace PUSSoapApache.Fiscalization
{
  public static class Razno
  {

    /// <summary>
    /// Zero-pads each part with D2 or D4 before formatting, so the {n,2} widths never add spaces
    /// and the hour is on the 24-hour clock. For example, day 5, month 3 and hour 9 become "05",
    /// "03" and "09", and year 987 becomes "0987". The result matches the "dd.MM.yyyyTHH:mm:ss"
    /// pattern that SendOneInMsg parses back.
    /// </summary>
    public static string FormatirajDatumVrijeme(DateTime dtv)
    {
      return string.Format("{0,2}.{1,2}.{2,4}T{3,2}:{4,2}:{5,2}",
        dtv.Day.ToString("D2"), dtv.Month.ToString("D2"), dtv.Year.ToString("D4"),
        dtv.Hour.ToString("D2"), dtv.Minute.ToString("D2"), dtv.Second.ToString("D2"));

    }

    /// <summary>
    /// Uses local time from DateTime.Now; both request builders take their header timestamp from
    /// here.
    /// </summary>
    public static string DohvatiFormatiranoTrenutnoDatumVrijeme()
    {
      // Formatira trenutno datum i vrijeme u string formata "dd.MM.yyyyThh:mm:ss"
      DateTime trenutnoDatumVrijeme = DateTime.Now;

      return FormatirajDatumVrijeme(trenutnoDatumVrijeme);

    } /* DohvatiFormatiranoTrenutnoDatumVrijeme() */


    /// <summary>
    /// D160 layout: columns 4–14 hold the 11-character OIB, and everything from column 15 onward is
    /// the premises label. The minimum length of 16 guarantees at least one label character.
    /// Setting bDescPProstora is what later lets SendOneInMsg take the premises path when no D100
    /// line was accepted.
    /// </summary>
    public static void GetD160(string line)
    {
      if (line.Length < 16)
      {
        // A rejected line leaves its target fields untouched and only records the message;
        // SendOneInMsg keeps reading the remaining lines and checks sRetMsg after the loop.
        AppParams.sRetMsg = ("ERROR Format descriptor D160 ??");
        return;
      }

      // D160 OIB
      PremisesData.Oib = line.Substring(4, 11).Trim();
      // D160 OznPoslProstora
      PremisesData.OznakaPoslProstora = line.Substring(15, line.Length - 15).Trim();

      ExportParams.bDescPProstora = true;

      return; 

    } /* GetD160 */



    /// <summary>
    /// D161 layout: municipality in columns 4–38 (35 characters), settlement in 39–73 (35), postal
    /// code in 74–85 (12), house number suffix in 86–89 (4), house number in 90–93 (4), and street
    /// from 94 to the end. A length of 95 therefore leaves at least one street character. Every
    /// slice is trimmed, so an all-space column becomes an empty string, which CallPprostor treats
    /// as missing.
    /// </summary>
    public static void GetD161(string line)
    {
      if (line.Length < 95)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D161 ??");
        return;
      }
      // D161 OpcinaNaziv
      PremisesData.Opcina = line.Substring(4, 35).Trim();

      // D161 NaseljeNaziv
      PremisesData.Naselje = line.Substring(39, 35).Trim();

      // D161 PostBroj
      PremisesData.BrojPoste = line.Substring(74, 12).Trim();

      // D161 KucniBrojDodatak
      PremisesData.DodatakNaKB = line.Substring(86, 4).Trim();

      // D161 KucniBroj
      PremisesData.KucniBroj = line.Substring(90, 4).Trim();

      // D161 UlicaNaziv
      PremisesData.Ulica = line.Substring(94, line.Length - 94).Trim();

      return;
    }


    /// <summary>
    /// When this free-text address ends up non-empty, CallPprostor discards the whole D161
    /// structured address and sends this text instead.
    /// </summary>
    public static void GetD162(string line)
    {
      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D162 ??");
        return;
      }

      // D162 OstaliTipoviAdr
      PremisesData.OstaliTipoviAdrese = line.Substring(4, line.Length - 4).Trim();
      return;
    }


    /// <summary>
    /// Working-hours text from column 4 onward; CallPprostor refuses the request if it is empty.
    /// </summary>
    public static void GetD163(string line)
    {
      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D163 ??");
        return;
      }

      // D163 RadnoVrijeme
      PremisesData.RadnoVrijeme = line.Substring(4, line.Length - 4).Trim();
      return;
    }


    /// <summary>
    /// The start date is exactly columns 4–13 (10 characters). An optional character at column 14
    /// marks closing: "Z" sets the mark, and any other character or a 14-character line clears it.
    /// For example, "D164" plus a 10-character date plus "Z" gives a 15-character line and
    /// OznakaZatvaranja "Z".
    /// </summary>
    public static void GetD164(string line)
    {
      if (line.Length < 14)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D164 ??");
        return;
      }
      // D164 DatumPocetkaPrimjene
      PremisesData.DatumPocetkaPrimjene = line.Substring(4, 10).Trim();

      // The Length > 14 guard is required because a 14-character line has no column 14, and
      // Substring would throw.
      if (line.Length > 14 && line.Substring(14, 1) == "Z")
      {
        PremisesData.OznakaZatvaranja = "Z";
      }
      else
        PremisesData.OznakaZatvaranja = "";
      return;
    }


    /// <summary>
    /// CallPprostor later requires at least 11 characters here, per its error message the OIB of
    /// the application's servicer.
    /// </summary>
    public static void GetD165(string line)
    {
      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D165 ??");
        return;
      }
      // D165 SpecificnaNamjena
      PremisesData.SpecificnaNamjena = line.Substring(4, line.Length - 4).Trim();
      return;
    }




    /// <summary>
    /// D100 layout: receipt number in columns 4–23 (20 characters), premises label in 24–43 (20),
    /// and device label from 44 onward. Setting bDescRacun sends SendOneInMsg down the receipt path
    /// even when D160 lines are also present.
    /// </summary>
    public static void GetD100(string line)
    {
      if (line.Length < 45)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D100 ??");
        return;
      }

      // D100 : Broj računa
      ReceiptFileData.BrOznRac = line.Substring(4, 20).Trim();

      // D100 : Oznaka poslovnog prostora
      ReceiptFileData.OznPosPr = line.Substring(24, 20).Trim();


      // D100 : Oznaka napl.uredjaja
      ReceiptFileData.OznNapUr = line.Substring(44, line.Length - 44).Trim();

      //assign xserver parameters
      ExportParams.bDescRacun = true;

      return;

    } /* GetD100 */


    /// <summary>
    /// D101 layout: taxpayer OIB in columns 4–14, VAT-system flag at 15 ("1" means true, anything
    /// else false), sequence mark at 16, and issue date-time in 17–35 (19 characters). SendOneInMsg
    /// later requires 11 characters for the OIB, equality with the DOIB value, exactly one sequence
    /// character and exactly 19 date-time characters.
    /// </summary>
    public static void GetD101(string line)
    {
      if (line.Length < 36)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D101 ??");
        return;
      }

      // D101: OIB poreznog obveznika 
      InvoiceHeaderData.Oib = line.Substring(4, 11).Trim();

      // D101 : true = U sustavu PDV; false = U sustavu PNP;
      if (line.Substring(15, 1) == "1")
      {
        InvoiceHeaderData.USustPdv = true;
      }
      else
      {
        InvoiceHeaderData.USustPdv = false;
      }


      // D101 : Oznaka slijednosti: P=Pos racuna na blagajni; N=Pos racuna sa napl.uredjaja;
      InvoiceHeaderData.OznSlijed = line.Substring(16, 1).Trim();

      // D101 : Datum i vrijeme izdavanja racuna
      InvoiceHeaderData.DatVrijeme = line.Substring(17, 19).Trim();

      return;

    } /* GetD101 */


    /// <summary>
    /// D102 layout: operator OIB in columns 4–14, payment code at 15, and the total from column 16
    /// onward. The total goes through utt.StrDec with argument 2 and is stored as text.
    /// </summary>
    public static void GetD102(string line)
    {

      if (line.Length < 20)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D102 ??");
        return;
      }

      // D102 : Oib operatera.
      ReceiptData.OibOper = line.Substring(4, 11).Trim();

      // D102 : G = Gotovina; K = Kartice; C = Cek; T = Transakcijski racun; O = Ostalo
      ReceiptData.NacinPlac = line.Substring(15, 1).Trim();

      // ExportParams.tmp1 is a scratch string that several parsers reuse; its value matters only
      // until the next line.
      ExportParams.tmp1 = line.Substring(16, line.Length - 16).Trim();

      ReceiptData.IznosUkupno = utt.StrDec(ExportParams.tmp1, 2);

      return;

    }


    /// <summary>
    /// Column 4 is the delivered-after flag. The protective code in columns 5–36 is read only when
    /// the line is at least 37 characters long.
    /// </summary>
    public static void GetD104(string line)
    {

      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D104 ??");
        return;
      }
      // D104 : true = Primljeno nakon dostave (kuriru, posti)
      if (line.Substring(4, 1) == "1")
      {
        ReceiptData.NakDost = true;
      }
      else
      {
        ReceiptData.NakDost = false;
      }


      // A line of 5–36 characters sets only the flag, and this early return leaves ZastKod
      // unchanged.
      if (line.Length < 37)
      {
        return;
      }
      // D104 : Natpis zastitnog koda.
      ReceiptData.ZastKod = line.Substring(5, 32).Trim();
      // The trimmed code must be exactly 32 characters or it is cleared. SendOneInMsg later
      // overwrites ZastKod with the DZKI value, so the receipt request carries the DZKI code.
      if (ReceiptData.ZastKod.Length != 32)
      {
        ReceiptData.ZastKod = "";
      }
      return;
    } /* GetD104 */


    /// <summary>
    /// The D105 value is copied into the request only when it is non-empty.
    /// </summary>
    public static void GetD105(string line)
    {
      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D105 ??");
        return;
      }
      // D105 : paragon.br.račun
      ReceiptData.ParagonBrRac = line.Substring(4, line.Length - 4).Trim();
      return;
    }

    public static void GetD106(string line)
    {
      if (line.Length < 5)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D106 ??");
        return;
      }
      // D106 : Specific.namjena
      ReceiptData.SpecNamj = line.Substring(4, line.Length - 4).Trim();
      return;
    }

    /// <summary>
    /// D107, D108 and D109 share one pattern: an amount from column 4 onward (a minimum length of 8
    /// leaves at least four characters) is passed through utt.StrDec. The matching Specified flag
    /// is raised only when that call returns a non-empty string, and only a raised flag makes
    /// SendOneInMsg copy the amount into the request.
    /// </summary>
    public static void GetD107(string line)
    {
      if (line.Length < 8)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D107 ??");
        return;
      }
      ExportParams.tmp1 = line.Substring(4, line.Length - 4).Trim();
      xspec.IznosOslobPdv = utt.StrDec(ExportParams.tmp1, 2);
      if (xspec.IznosOslobPdv.Length > 0)
      {
        xspec.IznosOslobPdvSpecified = true;
      }
      return;
    }


    public static void GetD108(string line)
    {
      if (line.Length < 8)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D108 ??");
        return;
      }
      ExportParams.tmp1 = line.Substring(4, line.Length - 4).Trim();
      xspec.IznosMarza = utt.StrDec(ExportParams.tmp1, 2);
      if (xspec.IznosMarza.Length > 0)
      {
        xspec.IznosMarzaSpecified = true;
      }
      return;
    }

    public static void GetD109(string line)
    {
      if (line.Length < 8)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D109 ??");
        return;
      }
      ExportParams.tmp1 = line.Substring(4, line.Length - 4).Trim();
      xspec.IznosNePodlOpor = utt.StrDec(ExportParams.tmp1, 2);
      if (xspec.IznosNePodlOpor.Length > 0)
      {
        xspec.IznosNePodlOporSpecified = true;
      }
      return;
    }

    /// <summary>
    /// Each accepted D110 line stores one VAT row at index ExportParams.iPDV: rate in columns 4–9
    /// (6 characters), base in 10–24 (15), and amount from 25 to the end. It then increments the
    /// counter, so rows keep the order of their lines. For example, a third D110 line finds iPDV at
    /// 2, fills index 2 and leaves iPDV at 3, and SendOneInMsg then emits three Porez entries.
    /// </summary>
    public static void GetD110(string line)
    {
      if (line.Length < 29)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D110 < 29 ??");
        return;
      }
      // The limit is checked before writing, so at most 20 rows (indices 0–19) are stored. A 21st
      // line is refused, and the counter stays at 20.
      if (ExportParams.iPDV > 19)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D110 > 19??");
        return;
      }
      // D110 : stopa PDV
      ExportParams.tmp1 = line.Substring(4, 6).Trim();
      VatBreakdown.Stopa[ExportParams.iPDV] = utt.StrDec(ExportParams.tmp1, 2);

      // D110 : osnovica PDV
      ExportParams.tmp1 = line.Substring(10, 15).Trim();
      VatBreakdown.Osnovica[ExportParams.iPDV] = utt.StrDec(ExportParams.tmp1, 2);

      // D110 : iznos PDV
      ExportParams.tmp1 = line.Substring(25, line.Length - 25).Trim();
      VatBreakdown.Iznos[ExportParams.iPDV] = utt.StrDec(ExportParams.tmp1, 2);

      ExportParams.iPDV += 1;
      return;
    }

    /// <summary>
    /// This uses the same column layout and 20-row limit as D110, but fills the consumption-tax
    /// table through the iPP counter.
    /// </summary>
    public static void GetD111(string line)
    {
      if (line.Length < 29)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D111 < 29 ??");
        return;
      }
      if (ExportParams.iPP > 19)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D111 > 19??");
        return;
      }
      // D111 : stopa PNP-a
      ExportParams.tmp1 = line.Substring(4, 6).Trim();
      ConsumptionTaxBreakdown.Stopa[ExportParams.iPP] = utt.StrDec(ExportParams.tmp1, 2);

      // D111 : osnovica PNP-a
      ExportParams.tmp1 = line.Substring(10, 15).Trim();
      ConsumptionTaxBreakdown.Osnovica[ExportParams.iPP] = utt.StrDec(ExportParams.tmp1, 2);

      // D111 : iznos PNP-a
      ExportParams.tmp1 = line.Substring(25, line.Length - 25).Trim();
      ConsumptionTaxBreakdown.Iznos[ExportParams.iPP] = utt.StrDec(ExportParams.tmp1, 2);

      ExportParams.iPP += 1;
      return;
    }


    /// <summary>
    /// D112 layout: rate in columns 4–9, base in 10–24, amount in the fixed columns 25–39, and name
    /// from 40 onward. The minimum length of 41 leaves at least one name character, and the iOP
    /// check allows 10 rows (indices 0–9).
    /// </summary>
    public static void GetD112(string line)
    {
      if (line.Length < 41)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D112 < 41 ??");
        return;
      }
      if (ExportParams.iOP > 9)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D112 > 9??");
        return;
      }
      // D112 : stopa OSTALOG POREZA
      ExportParams.tmp1 = line.Substring(4, 6).Trim();
      xopor.Stopa[ExportParams.iOP] = utt.StrDec(ExportParams.tmp1, 2);

      // D112 : osnovica OSTALOG POREZA
      ExportParams.tmp1 = line.Substring(10, 15).Trim();
      xopor.Osnovica[ExportParams.iOP] = utt.StrDec(ExportParams.tmp1, 2);

      // D112 : iznos OSTALOG POREZA
      ExportParams.tmp1 = line.Substring(25, 15).Trim();
      xopor.Iznos[ExportParams.iOP] = utt.StrDec(ExportParams.tmp1, 2);

      // D112 : naziv OSTALOG POREZA
      xopor.Naziv[ExportParams.iOP] = line.Substring(40, line.Length - 40).Trim();

      ExportParams.iOP += 1;
      return;
    }



    /// <summary>
    /// D114 layout: fee amount in columns 4–18 (15 characters) and name from 19 onward. Up to 10
    /// rows are stored through iNAK, in line order.
    /// </summary>
    public static void GetD114(string line)
    {
      if (line.Length < 20)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D114 < 20 ??");
        return;
      }
      if (ExportParams.iNAK > 9)
      {
        AppParams.sRetMsg = ("ERROR Format descriptor D114 > 9??");
        return;
      }
      // D114 : iznos naknade
      ExportParams.tmp1 = line.Substring(4, 15).Trim();
      Reimbursements.Iznos[ExportParams.iNAK] = utt.StrDec(ExportParams.tmp1, 2);

      // D114 : naziv naknade
      Reimbursements.Naziv[ExportParams.iNAK] = line.Substring(19, line.Length - 19).Trim();

      ExportParams.iNAK += 1;
      return;
    }


    /// <summary>
    /// The 11-character OIB in columns 4–14 becomes TaxId, which SendOneInMsg requires and compares
    /// with the D101 or D160 OIB.
    /// </summary>
    public static void GetDOIB(string line)
    {

      if (line.Length < 15)
      {
        AppParams.sRetMsg = ("ERROR format DOIB from PHP??");
        return;
      }
      AppParams.TaxId = line.Substring(4, 11).Trim();
      // The OIB only has to occur somewhere inside AuthToken, as a substring search.
      if (AppParams.AuthToken.IndexOf(AppParams.TaxId) < 0)
      {
        AppParams.sRetMsg = ("ERROR missing OIB PHP format??");
        return;
      }
      return;
    }



    /// <summary>
    /// The 32-character code in columns 4–35 becomes ZkiCode; any text after column 35 is ignored.
    /// SendOneInMsg copies it into the receipt's protective code.
    /// </summary>
    public static void GetDZKI(string line)
    {
      if (line.Length < 36)
      {
        AppParams.sRetMsg = ("ERROR format DZKI from PHP??");
        return;
      }
      AppParams.ZkiCode = line.Substring(4, 32).Trim();
      return;

    }


// ===================================================================================



// *****************************************************************


public static void SendOneInMsg(string sInMsg)
{
	// Every outcome ends in AppParams.sRetMsg. Every error text written in this file begins with
	// "ERROR", while success leaves the serialized request XML there.
	string oneLine = string.Empty;
	string dSubString = string.Empty;
	
	// All of this state is static, so the flags, ZkiCode, TaxId and the utt clear calls must run
	// first. Otherwise values from the previous message would leak into this one.
	AppParams.sRetMsg = string.Empty; //ret message var for soap server res.

		// Prior every UPIT, some globals clear...
		ExportParams.bDescRacun = false;

		ExportParams.bDescPProstora = false;

		// Clear receipt parameters...
		utt.ClearRacunParams();

		// Clear D160 parameters...
		utt.Clear_rpro();
		AppParams.ZkiCode = string.Empty;
		AppParams.TaxId = string.Empty;

	// Splitting on ';' means no field value can contain a semicolon. Empty pieces, such as the one
	// after a trailing ';', fail the length test below and are skipped.
	string[] lines = sInMsg.Split(';');
	int lineLen = lines.Length;

	if (lineLen < 1)
	{
		AppParams.sRetMsg = "ERROR no any in data exist??";
		return;
	}

	for (int i = 0; i < lineLen; i++) // every line
	{
		oneLine = lines[i];
		oneLine = oneLine.Trim();

		// Pieces shorter than the four-character tag, and pieces starting with '#', are ignored.
		if (oneLine.Length < 4 || oneLine[0] == '#')
			continue;

		// Dispatch is by exact tag, and unknown tags are ignored without error. A repeated scalar
		// tag overwrites its fields, while repeated D110, D111, D112 and D114 lines append rows.
		dSubString = oneLine.Substring(0, 4);

		if (dSubString == "D100")
		{
			GetD100(oneLine);
		}
		else
			if (dSubString == "D101")
		{
			GetD101(oneLine);
		}
		else
			if (dSubString == "D102")
		{
			GetD102(oneLine);
		}
		else
			if (dSubString == "D104")
		{
			GetD104(oneLine);
		}
		else
			if (dSubString == "D105")
		{
			GetD105(oneLine);
		}
		else
			if (dSubString == "D106")
		{
			GetD106(oneLine);
		}
		else
			if (dSubString == "D107")
		{
			GetD107(oneLine);
		}
		else
			if (dSubString == "D108")
		{
			GetD108(oneLine);
		}
		else
			if (dSubString == "D109")
		{
			GetD109(oneLine);
		}
		else
			if (dSubString == "D110")
		{
			GetD110(oneLine);
		}
		else
			if (dSubString == "D111")
		{
			GetD111(oneLine);
		}
		else
			if (dSubString == "D112")
		{
			GetD112(oneLine);
		}
		else
			if (dSubString == "D114")
		{
			GetD114(oneLine);
		}
		else
			if (dSubString == "D160")
		{
			GetD160(oneLine);
		}
		else
			if (dSubString == "D161")
		{
			GetD161(oneLine);
		}
		else
			if (dSubString == "D162")
		{
			GetD162(oneLine);
		}else
			if (dSubString == "D163")
		{
			GetD163(oneLine);
		}
		else
			if (dSubString == "D164")
		{
			GetD164(oneLine);
		}
		else
			if (dSubString == "D165")
		{
			GetD165(oneLine);
		}
		else
			if (dSubString == "DZKI")
		{
			GetDZKI(oneLine);
		}
		else
			if (dSubString == "DOIB")
		{
			GetDOIB(oneLine);
		}

	} // for... one line

	//Check & handle data from PHP, exact D code processing. 
	//R100
	//--------------------------------------------------
	if (AppParams.sRetMsg.Length > 0)
	{
		// Handler errors do not stop the loop, so a later failing line replaces an earlier
		// message. Whatever message remains is returned here before any checks on the collected
		// data.
		return;
	}

	// OIB = 11
	if (AppParams.TaxId.Length != 11)
	{
		// Without an accepted DOIB line, TaxId stays empty and the message stops here.
		AppParams.sRetMsg = "ERROR LEN(OIB) != 11 ??";
		return;
	}


	//Check & handle it. 
	if (ExportParams.bDescRacun == false && ExportParams.bDescPProstora == true)
	{
		// The premises path requires an accepted D160 and no accepted D100, and the premises OIB
		// must equal the DOIB value.
		if (AppParams.TaxId != PremisesData.Oib)
		{
			AppParams.sRetMsg = "ERROR OIB certifikata ne odgovara deskriptoru D169 ??";
			return;
		}

		CallPprostor();
		return;
	}

	// D101 set ass D104 line input...
	// some info like ZKI are present at the end of the input 
	// file, but could se allready sended.

	ReceiptData.ZastKod = AppParams.ZkiCode;
	// The DZKI code, not the D104 one, becomes the protective code, so a message without a valid
	// DZKI line stops here.
	if (ReceiptData.ZastKod.Length != 32)
	{
		AppParams.sRetMsg = "ERROR Nije dobiven ZKI od PHP-a ??";
		return;
	}

	// The checks run in order and return at the first failure, so only one error is ever reported.
	if (ReceiptFileData.BrOznRac.Length == 0)
	{
		AppParams.sRetMsg = "ERROR Ne postoji broj racuna. ??";
		return;
	}

	if (ReceiptFileData.OznPosPr.Length == 0)
	{
		AppParams.sRetMsg = "ERROR Ne postoji oznaka poslovnog prostora. ??";
		return;
	}

	if (ReceiptFileData.OznNapUr.Length == 0)
	{
		AppParams.sRetMsg = "ERROR Ne postoji oznaka naplatnog uređaja ??";
		return;
	}

	if (InvoiceHeaderData.Oib.Length != 11 || InvoiceHeaderData.Oib != AppParams.TaxId)
	{
		AppParams.sRetMsg = "ERROR OIB nije ispravan. file/php ??";
		return;
	}

	if (InvoiceHeaderData.OznSlijed.Length != 1)
	{
		AppParams.sRetMsg = "ERROR Ne postoji oznaka slijednosti P ili N. ??";
		return;
	}

	if (InvoiceHeaderData.DatVrijeme.Length != 19)
	{
		AppParams.sRetMsg = "ERROR Datum i vrijeme računa nisu ispravni ??";
		return;
	}

	if (ReceiptData.OibOper.Length != 11)
	{
		AppParams.sRetMsg = "ERROR OIB operatera nije ispravan ??";
		return;
	}
	if (ReceiptData.NacinPlac.Length != 1)
	{
		AppParams.sRetMsg = "ERROR Ne postoji oznaka načina plačanja ??";
		return;
	}


	// Copies the validated holders into the schema types. The tax, fee and optional-amount groups
	// are attached only when their counters or Specified flags show that data exists.
	RacunType ri = new RacunType();
		ri.Oib = InvoiceHeaderData.Oib;
		ri.USustPdv = InvoiceHeaderData.USustPdv;
		ri.DatVrijeme = InvoiceHeaderData.DatVrijeme;

		// Only "P" maps to P; any other single character, which the length check has already
		// allowed, becomes N.
		if (InvoiceHeaderData.OznSlijed == "P")
		{
			ri.OznSlijed = OznakaSlijednostiType.P;
		}
		else
		{
			ri.OznSlijed = OznakaSlijednostiType.N;
		}

		BrojRacunaType brRac = new BrojRacunaType()
		{
			BrOznRac = ReceiptFileData.BrOznRac,
			OznPosPr = ReceiptFileData.OznPosPr,
			OznNapUr = ReceiptFileData.OznNapUr
		}; 
		ri.BrRac = brRac;


		// Each group object is created once and filled from indices 0 through counter−1, in the
		// order the lines arrived.
		if (ExportParams.iPDV > 0)
		{
			PdvType porezi = new PdvType();

			for (int k = 0; k < ExportParams.iPDV; k++)
			{
				PorezType pp = new PorezType();

				pp.Stopa = VatBreakdown.Stopa[k];
				pp.Osnovica = VatBreakdown.Osnovica[k];
				pp.Iznos = VatBreakdown.Iznos[k];

				porezi.Porez.Add(pp);

				ri.Pdv = porezi;
			}
		}


		if (ExportParams.iPP > 0)
		{
			PorezNaPotrosnjuType potrosPorez = new PorezNaPotrosnjuType();

			for (int k = 0; k < ExportParams.iPP; k++)
			{
				PorezType pp = new PorezType();

				pp.Stopa = ConsumptionTaxBreakdown.Stopa[k];
				pp.Osnovica = ConsumptionTaxBreakdown.Osnovica[k];
				pp.Iznos = ConsumptionTaxBreakdown.Iznos[k];

				potrosPorez.Porez.Add(pp);
				ri.Pnp = potrosPorez;
			}
		}

		if (ExportParams.iOP > 0)
		{
			OstaliPoreziType ostaliPoreziType = new OstaliPoreziType();

			for (int k = 0; k < ExportParams.iOP; k++)
			{
				PorezOstaloType opor = new PorezOstaloType();

				opor.Naziv = xopor.Naziv[k];
				opor.Stopa = xopor.Stopa[k];
				opor.Osnovica = xopor.Osnovica[k];
				opor.Iznos = xopor.Iznos[k];

				ostaliPoreziType.Porez.Add(opor);

				ri.OstaliPor = ostaliPoreziType;
			}
		}

		if(xspec.IznosOslobPdvSpecified)
		{
				ri.IznosOslobPdvSpecified = true;
				ri.IznosOslobPdv = xspec.IznosOslobPdv;
		}

		if (xspec.IznosMarzaSpecified)
		{
				ri.IznosMarzaSpecified = true;
				ri.IznosMarza = xspec.IznosMarza;
		}

		if(xspec.IznosNePodlOporSpecified)
		{
				ri.IznosNePodlOporSpecified = true;
				ri.IznosNePodlOpor = xspec.IznosNePodlOpor;
		}

			// x NAKNADE...
		if (ExportParams.iNAK > 0)
		{
			NaknadeType naknade = new NaknadeType();
			for (int k = 0; k < ExportParams.iNAK; k++)
			{
				NaknadaType naknadaOneType = new NaknadaType();

				naknadaOneType.NazivN = Reimbursements.Naziv[k];
				naknadaOneType.IznosN = Reimbursements.Iznos[k];
                
				naknade.Naknada.Add(naknadaOneType);

				ri.Naknade = naknade;
			}
		}



		ri.IznosUkupno = ReceiptData.IznosUkupno;

		// Payment codes other than G, K, C and T, including lowercase ones, are sent as O.
		if (ReceiptData.NacinPlac == "G")
		{
			ri.NacinPlac = NacinPlacanjaType.G;
		}
		else
			if (ReceiptData.NacinPlac == "K")
		{
			ri.NacinPlac = NacinPlacanjaType.K;
		}
		else
			if (ReceiptData.NacinPlac == "C")
		{
			ri.NacinPlac = NacinPlacanjaType.C;
		}
		else
			if (ReceiptData.NacinPlac == "T")
		{
			ri.NacinPlac = NacinPlacanjaType.T;
		}
		else
		{
			ri.NacinPlac = NacinPlacanjaType.O;
		}

		ri.OibOper = ReceiptData.OibOper;
		ri.ZastKod = ReceiptData.ZastKod;
		ri.NakDost = ReceiptData.NakDost;

		if (ReceiptData.ParagonBrRac.Length > 0)
			ri.ParagonBrRac = ReceiptData.ParagonBrRac;

		if (ReceiptData.SpecNamj.Length > 0)
			ri.SpecNamj = ReceiptData.SpecNamj;

		// The header timestamp is normally server time. However, it must not fall before the
		// receipt's own issue time.
		string dtv = DohvatiFormatiranoTrenutnoDatumVrijeme();
		DateTime dtTest = new DateTime();
		DateTime dtRec = new DateTime();
		bool xt = false;

		// check - FROM Server may be earlier than FROM CASH DESK 
		bool xtNow = DateTime.TryParseExact(dtv, "dd.MM.yyyyTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtTest);
		// The receipt time must match "dd.MM.yyyyTHH:mm:ss" exactly; if either parse fails, the
		// server time is kept.
		xt = DateTime.TryParseExact(InvoiceHeaderData.DatVrijeme, "dd.MM.yyyyTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtRec);

		// Example: with server time at 10:00:00 and a receipt stamped 10:00:05 on the same day,
		// the header uses the receipt's 10:00:05 text.
		if (xtNow && xt && (dtRec > dtTest))
			dtv = InvoiceHeaderData.DatVrijeme;

        
		// create request
		RacunZahtjev rz = new RacunZahtjev()
		{
			Id = "signXmlId",
			Racun = ri
		};

		ZaglavljeType zb = new ZaglavljeType()
		{
			DatumVrijeme = dtv,
            IdPoruke = Guid.NewGuid().ToString()
		};

		rz.Zaglavlje = zb;
	

		// serialize it
		string line = "";
        // After serializing, the code strips the empty self-closing Pdv, Pnp, OstaliPor and
        // Naknade elements from the text.
        try
		{
			line = rz.Serialize();
			line = line.Replace("<tns:Pdv />", "");
           line = line.Replace("<tns:Pnp />", "");
           line = line.Replace("<tns:OstaliPor />", "");
           line = line.Replace("<tns:Naknade />", "");
           
        }
        catch (Exception ex)
		{
			AppParams.sRetMsg = "ERROR Racun Serialize() Exception: " + ex.Message;
		}

		if (AppParams.sRetMsg.Length > 0)
		{
			return;
		}

		if (string.IsNullOrEmpty(line))
		{
			AppParams.sRetMsg = "ERROR XML Serialize(), no any data created ??";
			return;
		}

		// Reloading the text checks that it is well-formed before it is returned.
		// PreserveWhitespace keeps the whitespace as serialized.
		XmlDocument jdoc = new XmlDocument();
		jdoc.PreserveWhitespace = true;
		try
		{
			jdoc.LoadXml(line);
		}
		catch (Exception ex)
		{
			AppParams.sRetMsg = "ERROR Racun LoadXml() Exception: " + ex.Message;
		}

		if (AppParams.sRetMsg.Length > 0)
		{
			return;
		}

		// The XML is returned through the same field used for errors.
		AppParams.sRetMsg = jdoc.InnerXml;
	} // SendOneInMsg


// *****************************************************************



public static void CallPprostor()
{

	// OIB-OP nije valjan ??
		if (PremisesData.Oib.Length != 11)
		{
			// This method is reached from SendOneInMsg after the premises OIB matched TaxId. Its
			// checks run in order and stop at the first failure.
			AppParams.sRetMsg = "ERROR OIB poslovnega prostora ??";
			return;
		}

		if (PremisesData.OznakaPoslProstora.Length == 0)
		{
			AppParams.sRetMsg = "ERROR Ne postoji oznaka poslovnog prostora ??";
			return;
		}

		// Other address types take precedence, and the structured parts are blanked so they cannot
		// reach the request.
		if (PremisesData.OstaliTipoviAdrese.Length > 0)
		{
				// Clear this ain't valid params if present
				PremisesData.Ulica = "";
				PremisesData.KucniBroj = "";
				PremisesData.DodatakNaKB = "";
				PremisesData.BrojPoste = "";
				PremisesData.Naselje = "";
				PremisesData.Opcina = "";
		}
		else // if structured address is present, mendatory
		if (PremisesData.Ulica.Length == 0 || PremisesData.KucniBroj.Length == 0 || PremisesData.BrojPoste.Length == 0
			|| PremisesData.Naselje.Length == 0 || PremisesData.Opcina.Length == 0)
			{
				// In the structured address, only the house number suffix may be empty.
				AppParams.sRetMsg = "ERROR Podaci o adresi nisu podpuni.??";
				return;
			}

		if (PremisesData.DatumPocetkaPrimjene.Length == 0)
		{
			AppParams.sRetMsg = "ERROR Niste odabran datum početka primjene ??";
			return;
		}

		// Only the length is checked, and only at least 11 characters are required.
		if (PremisesData.SpecificnaNamjena.Length < 11)
		{
			AppParams.sRetMsg = "ERROR U polje specifične namjene potrebno je unijeti OIB servisera aplikacije ??";
			return;
		}

		if (PremisesData.RadnoVrijeme.Length == 0)
		{
			AppParams.sRetMsg = "ERROR Niste unijeli podatke o radnom vremenu ??"; 
			return;
		}

		PoslovniProstorType pp = new PoslovniProstorType()
		{
			Oib = PremisesData.Oib,
			OznPoslProstora = PremisesData.OznakaPoslProstora

		};

		// The address item holds either the free-text string or an AdresaType, never both.
		if (PremisesData.OstaliTipoviAdrese.Length > 0)
		{
			AdresniPodatakType ap = new AdresniPodatakType()
			{
				Item = PremisesData.OstaliTipoviAdrese
			};
			pp.AdresniPodatak = ap;
		}
		else
		{
			AdresaType adr = new AdresaType();

			// Empty parts are left unset on AdresaType; by this point only the suffix can be
			// empty.
			if (PremisesData.Ulica.Length > 0)
			{
				adr.Ulica = PremisesData.Ulica;
			}

			if (PremisesData.KucniBroj.Length > 0)
			{
				adr.KucniBroj = PremisesData.KucniBroj;
			}

			if (PremisesData.DodatakNaKB.Length > 0)
			{
				adr.KucniBrojDodatak = PremisesData.DodatakNaKB;
			}

			if (PremisesData.BrojPoste.Length > 0)
			{
				adr.BrojPoste = PremisesData.BrojPoste;
			}

			if (PremisesData.Naselje.Length > 0)
			{
				adr.Naselje = PremisesData.Naselje;
			}

			if (PremisesData.Opcina.Length > 0)
			{
				adr.Opcina = PremisesData.Opcina;
			}

			AdresniPodatakType ap = new AdresniPodatakType();
			ap.Item = adr;

			pp.AdresniPodatak = ap;
		}

		pp.RadnoVrijeme = PremisesData.RadnoVrijeme;
		pp.DatumPocetkaPrimjene = PremisesData.DatumPocetkaPrimjene;

		// Any value other than "Z", including the empty string set by GetD164, leaves the closing
		// mark unset.
		if (PremisesData.OznakaZatvaranja == "Z")
		{
			pp.OznakaZatvaranja = OznakaZatvaranjaType.Z;
		}

		if (PremisesData.SpecificnaNamjena.Length > 0)
		{
			pp.SpecNamj = PremisesData.SpecificnaNamjena;
		}

		// The request uses the same fixed Id as receipt requests.
		PoslovniProstorZahtjev zahtjev = new PoslovniProstorZahtjev()
		{
			Id = "signXmlId",
			PoslovniProstor = pp,

		};

		// Unlike receipts, the premises header always uses current server time.
		ZaglavljeType zb = new ZaglavljeType();
		zb.DatumVrijeme = DohvatiFormatiranoTrenutnoDatumVrijeme();
		zb.IdPoruke = Guid.NewGuid().ToString();
		zahtjev.Zaglavlje = zb;

		string line = "";
        try
		{
			line = zahtjev.Serialize();
        }
        catch (Exception e)
		{
			AppParams.sRetMsg = "ERROR Greška kod serijalizacije zahtjeva za poslovni prostor: " + e.Message;
		}

		if (AppParams.sRetMsg.Length > 0)
		{
			return;
		}

		if (string.IsNullOrEmpty(line))
		{
			AppParams.sRetMsg = "ERROR XML Serialize(), no any data created ??";
			return;
		}

		XmlDocument jdoc = new XmlDocument();
		jdoc.PreserveWhitespace = true;
		try
		{
			jdoc.LoadXml(line);
		}
		catch (Exception ex)
		{
			AppParams.sRetMsg = "ERROR LoadXml() Exception: " + ex.Message;
		}

		if (AppParams.sRetMsg.Length > 0)
		{
			return;
		}

		AppParams.sRetMsg = jdoc.InnerXml;

}/* CallPprostor */



 	/// <summary>
 	/// Rebuilds the given document in place as an envelope containing the original root element.
 	/// Because the method reloads the same object and never replaces the reference, the caller sees
 	/// the new content.
 	/// </summary>
 	public static void  DodajSoapEnvelope(ref XmlDocument dokument)
    {
        // A null, empty or rootless document is left as it is.
        if (dokument != null && !string.IsNullOrEmpty(dokument.InnerXml) && dokument.DocumentElement != null)
        {
            System.Text.StringBuilder mySB = new System.Text.StringBuilder();
            mySB.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
				"xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
				"xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
            mySB.Append("<soapenv:Body>");

            // The root element is written out by name together with its attributes. In the DOM,
            // namespace declarations count as attributes, so any the root carries are copied too.
            mySB.Append(string.Format("<{0}", dokument.DocumentElement.Name));
            for (int i = 0; i < dokument.DocumentElement.Attributes.Count; i++)
            {
                mySB.Append(string.Format(" {0}=\"{1}\"", dokument.DocumentElement.Attributes[i].Name, dokument.DocumentElement.Attributes[i].Value));
            }
            mySB.Append(">");

            mySB.Append(dokument.DocumentElement.InnerXml);

            mySB.Append(string.Format("</{0}>", dokument.DocumentElement.Name));

            mySB.Append("</soapenv:Body>");
            mySB.Append("</soapenv:Envelope>");

            string forXmlDoc = mySB.ToString();
            // These two replacements strip an exact namespace declaration from the opening tags of
            // Zaglavlje and Racun. The match is on literal text, so any other attribute order or
            // spacing is left unchanged.
            forXmlDoc = forXmlDoc.Replace("<tns:Zaglavlje xmlns:tns=\"http://www.apis-it.hr/fin/2012/types/f73\">", "<tns:Zaglavlje>");
            forXmlDoc = forXmlDoc.Replace("<tns:Racun xmlns:tns=\"http://www.apis-it.hr/fin/2012/types/f73\">", "<tns:Racun>");

            // If the reload fails, only sRetMsg records the error.
            dokument.PreserveWhitespace = true;
            try
            {
                dokument.LoadXml(forXmlDoc);
            }
            catch (Exception ex)
            {
                AppParams.sRetMsg = "ERROR Greška kod dodavanja SOAP envelop-a:" + ex.Message;
            }
        }
    } 	



	} /* Razno */

} /* PUSSoapApache.Fiscalization */
