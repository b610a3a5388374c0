namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// Members without an explicit value count up from None = 0, so adding a line in the first
    /// block shifts every later value in that block. The second block starts again at 101.
    /// </summary>
    public enum PrinterModels
    {
        None,
        // TM-M10
        TmM10,
        // TM-M30
        TmM30,
        // TM-P20
        TmP20,
        // TM-P60
        TmP60,
        // TM-P60II
        TmP60II,
        // TM-P80
        TmP80,
        // TM-T20
        TmT20,
        // TM-T60
        TmT60,
        // TM-T70
        TmT70,
        // TM-T81
        TmT81,
        // TM-T82
        TmT82,
        // TM-T83
        TmT83,
        // TM-T83III
        TmT83III,
        // TM-T88
        TmT88,
        // TM-T90
        TmT90,
        // TM-T90KP
        TmT90KP,
        // TM-T100
        TmT100,
        // TM-U220	
        TmU220,
        // TM-U330
        TmU330,
        // TM-L90		
        TmL90,
        // TM-H6000
        TmH6000,
        // TM-P80II
        TmP80II,
        // TM-P20II
        TmP20II,
        // TM-M30II
        TmM30II,
        // TM-M30III
        TmM30III,

        // SP-100-II
        Spp100II = 101,
        // SP-C200
        SppC200,
        // SP-C300
        SppC300,
        // SP-L410II
        SppL410II,
        // SP-R200II
        SppR200II,
        // SP-R200III
        SppR200III,
        // SP-R210
        SppR210,
        // SP-R215
        SppR215,
        // SP-R220
        SppR220,
        // SP-R300
        SppR300,
        // SP-R310
        SppR310,
        // SP-R318
        SppR318,
        // SP-R400
        SppR400,
        // SP-R410
        SppR410,
        // SP-R418
        SppR418,

        // Epson models that have no name above.
        TS100 = 26,
        TMM55 = 27,
        TMM50II = 28,

        // The Epson and Bixolon drivers' names for the models above.
        TMM10 = TmM10,
        TMM30 = TmM30,
        TMP20 = TmP20,
        TMP60 = TmP60,
        TMP60II = TmP60II,
        TMP80 = TmP80,
        TMT20 = TmT20,
        TMT60 = TmT60,
        TMT70 = TmT70,
        TMT81 = TmT81,
        TMT82 = TmT82,
        TMT83 = TmT83,
        TMT83III = TmT83III,
        TMT88 = TmT88,
        TMT90 = TmT90,
        TMT100 = TmT100,
        TMU220 = TmU220,
        TMU330 = TmU330,
        TML90 = TmL90,
        TMH6000 = TmH6000,
        TMM30III = TmM30III,
        SPP_R200II = SppR200II,
        SPP_R200III = SppR200III,
        SPP_R210 = SppR210,
        SPP_R215 = SppR215,
        SPP_R220 = SppR220,
        SPP_C200 = SppC200,
        SPP_C300 = SppC300,
        SPP_R300 = SppR300,
        SPP_R310 = SppR310,
        SPP_R400 = SppR400,
        SPP_R410 = SppR410,
        SPP_R418 = SppR418
    }
}
