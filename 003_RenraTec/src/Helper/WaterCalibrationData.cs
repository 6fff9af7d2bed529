/*
 * Builds a fixed catalogue of 68 soil calibration curves and keeps it in one static list that
 * every instance and any other code in the program share. populateCurveData creates each curve
 * from literal arguments and appends them in a set order, but only while the shared list is empty,
 * so later calls leave it as it is. The list starts out empty, so code that reads curveData needs
 * populateCurveData to have run on some instance first. The two conversion methods take a curve
 * name and return a fixed number without reading the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static RenraTec.Helper.CalibrationCurve;

namespace RenraTec.Helper
{
    /// <summary>
    /// Instances hold no state of their own, because the only data lives in the static list.
    /// Creating several instances and calling populateCurveData on each therefore still yields one
    /// shared catalogue of 68 entries, not one per instance.
    /// </summary>
    public class WaterCalibrationData
    {
        /// <summary>
        /// Starts empty when the type is first used and is filled only by populateCurveData. As a
        /// static field it is shared by every instance and every thread. As a public mutable list,
        /// any code can add, remove or replace entries, and the populate guard treats any non-empty
        /// list as already filled. Entries keep the order in which they were appended, so index 0
        /// holds the first curve created below and index 67 the last.
        /// </summary>
        public static List<CalibrationCurve> curveData = new List<CalibrationCurve>();

        /// <summary>
        /// Fills the shared list once for each time it is found empty. The first call creates 68
        /// curves and appends them, and any later call returns at once without touching the list.
        /// Nothing is returned, so callers read curveData afterwards to get the curves.
        /// </summary>
        public void populateCurveData()
        {
            // This count check is the only thing that stops duplicates. A call that finds the list
            // empty appends the whole set, and a list holding even one entry, including one put
            // there by other code, makes the method add nothing at all. Clearing the list lets the
            // next call rebuild everything: after Clear, Count is 0, the block runs, and Count
            // ends at 68.
            if (curveData.Count == 0)
            {
                // Every entry uses one argument order: a CalibrationCurveName value, a display
                // title, a location text, a soil description, five decimal values, a whole number,
                // a source text, and a final text that is identical in all 68 entries. The
                // constructor takes these by position, so swapping two decimals compiles without
                // complaint and silently gives a different curve. Only the CalibrationCurveName in
                // the first argument tells entries apart by key, since titles, locations and soil
                // texts repeat across entries.
                CalibrationCurve calibrationData1 = new CalibrationCurve(CalibrationCurveName.DefaultSentekCalibration, "Default Sentek Calibration", "Adelaide, SA, CSIRO", "Sands, Loams, Clay Loams", 0.1957, 0.4040, 0.02852, 0.9737, 0.010, 0, "CSIRO, DPI, Sentek", "IrriMax");
                // Entries 2, 6, 14, 20 and 24 each describe a combined set of soils rather than
                // one site. Their whole-number arguments are 78, 155, 101, 381 and 160, which is
                // above every other entry in the list, all of which pass 60 or less.
                CalibrationCurve calibrationData2 = new CalibrationCurve(CalibrationCurveName.ASIC_Combined_Soils_Sentek, "ASIC Combined Soils Sentek", "Australia", "Sand to Clay", 0.1098, 0.5148, 0.2095, 0.9281, 0.9281, 78, "Sentek Pty. Ltd. (2015)", "IrriMax");
                // Entries 3, 10 and 16 share this location and soil text but differ in every
                // decimal value. A search by location or soil text alone would therefore match
                // three curves, and only the name in the first argument picks one.
                CalibrationCurve calibrationData3 = new CalibrationCurve(CalibrationCurveName.ASIC_Sand_Sentek, "ASIC Sand Sentek", "Caurnamont, SA", "Very Weak Loamy Sand [C:S:St = 2.6:94:3.2 (USA)]", 0.3122, 0.2787, -0.0102, 0.9789, 0, 30, "Dalton, M., Lindop, M., Treijs, A., Buss, P., Rasic, J. & Marks, S. (2015)", "IrriMax");
                // Entries 4, 12 and 17 repeat this pattern with one shared location and soil text
                // and three different coefficient sets. Their whole numbers are 26, 26 and 19.
                CalibrationCurve calibrationData4 = new CalibrationCurve(CalibrationCurveName.ASIC_Silt_Loam_Sentek, "ASIC Silt Loam Sentek", "Woodside, SA", "Silt Loam [C:S:St = 11:29:61 (USA)]", 0.8643, 0.1886, -0.7776, 0.9229, 0, 26, "Dalton, M., Lindop, M., Treijs, A., Buss, P. & Tomich, R. (2015)", "IrriMax");
                // Entries 5, 13 and 18 form the third such trio. The decimals here and in entry 13
                // differ widely in size: the first value is 0.0359 here and 0.0003 there, and the
                // second is 0.7863 here and 2.061 there.
                CalibrationCurve calibrationData5 = new CalibrationCurve(CalibrationCurveName.ASIC_Silty_Clay_Loam_Sentek, "ASIC Silty Clay Loam Sentek", "Aldinga, SA", "Silty Clay Loam with Limestone [C:S:St = 38:8:54 (USA)]", 0.0359, 0.7863, 0.2893, 0.6524, 0, 22, "Dalton, M., Lindop, M., Treijs, A., Buss, P. & D'aloia, A. (2015)", "IrriMax");
                // A second combined-soils entry for a different family of titles, with whole
                // number 155. Its first decimal is 0.772 and its third is negative, a sign pattern
                // that several entries below share.
                CalibrationCurve calibrationData6 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Combined_Soils_Sentek, "Diviner 2000 Combined Soils Sentek", "Australia", "Sand to Clay Combined", 0.772, 0.167, -0.494, 0.925, 0, 155, "Sentek Pty. Ltd. (2016)", "IrriMax");
                // Entries 7 and 9 share location and soil text, and both pass 35 as the whole
                // number. This entry gives an exact 0 as its third decimal, which entries 63 and
                // 67 and one depth entry further down also do.
                CalibrationCurve calibrationData7 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Default_Calibration_Sentek, "Diviner 2000 Default Calibration Sentek", "Adelaide, SA", "Organic Sandy Loam", 0.2746, 0.3314, 0, 0.9985, 0, 35, "Sentek Pty. Ltd. (1999)", "IrriMax");
                // The location text here is a long free-text description. It is stored as given,
                // with no separate field for the project named inside it.
                CalibrationCurve calibrationData8 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Light_to_Medium_Clay_Loam_Sentek_NOVA, "Diviner 2000 Light-Medium Clay Loam Sentek NOVA", "Roseworthy, University of Adelaide National Olive Variety Assessment (NOVA) Project", "Light-Medium Clay Loam", 0.678, 0.207, -0.39, 0.937, 0, 30, "Dalton, M., Andrews, P., Buss, P. & Barrett, B. (2011)", "IrriMax");
                // Shares its location and soil text with entry 7, but every decimal differs. For
                // example, the first value is 0.56 here and 0.2746 there, so choosing between the
                // two changes every computed result.
                CalibrationCurve calibrationData9 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Revised_Default_Calibration_Sentek, "Diviner 2000 Revised Default Calibration Sentek", "Adelaide, SA", "Organic Sandy Loam", 0.56, 0.209, -0.291, 0.999, 0, 35, "Dalton, M. (2016)", "IrriMax");
                // Second entry of the loamy-sand trio that starts at entry 3. Its decimals are
                // 0.21, 0.362, 0.119, 0.971 and 0.
                CalibrationCurve calibrationData10 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Sand_Sentek, "Diviner 2000 Sand Sentek", "Caurnamont, SA", "Very Weak Loamy Sand [C:S:St = 2.6:94:3.2 (USA)]", 0.21, 0.362, 0.119, 0.971, 0, 30, "Dalton, M., Lindop, M., Buss, P. & Marks, S. (2016)", "IrriMax");
                // Has the largest first decimal among the entries up to here (1.683) and a third
                // decimal of -2.088. It passes 17 as the whole number.
                CalibrationCurve calibrationData11 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Sandy_Loam_Sentek_RBGM, "Diviner 2000 Sandy Loam Sentek RBGM", "Royal Botanic Gardens Melbourne, VIC.", "Sandy Loam", 1.683, 0.175, -2.088, 0.946, 0, 17, "Dalton, M., Buss, P., Symes, P. & Liu, S. (2010)", "IrriMax");
                // Second entry of the silt-loam trio. Its first decimal, 0.809, is close to that
                // of entry 4 (0.8643).
                CalibrationCurve calibrationData12 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Silt_Loam_Sentek, "Diviner 2000 Silt Loam Sentek", "Woodside, SA", "Silt Loam [C:S:St = 11:29:61 (USA)]", 0.809, 0.185, -0.663, 0.926, 0, 26, "Dalton, M., Treijs, A., Buss, P. & Tomich, R. (2016)", "IrriMax");
                // Second entry of the silty-clay-loam trio, with the smallest first decimal in the
                // whole list (0.0003).
                CalibrationCurve calibrationData13 = new CalibrationCurve(CalibrationCurveName.Diviner_2000_Silty_Clay_Loam_Sentek, "Diviner 2000 Silty Clay Loam Sentek", "Aldinga, SA", "Silty Clay Loam with Limestone [C:S:St = 38:8:54 (USA)]", 0.0003, 2.061, 0.481, 0.901, 0, 17, "Dalton, M., Lindop, M., Treijs, A., Buss, P. & D'aloia, A. (2016)", "IrriMax");
                // Entries 14 to 18 all pass a non-zero fifth decimal (0.039, 0.032, 0.087, 0.021,
                // 0.014), while entries 3 to 13 pass 0 in that position. Entry 1 passes 0.010
                // there, and entry 2 repeats its fourth value there.
                CalibrationCurve calibrationData14 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Combined_Soils_Sentek, "Drill & Drop Combined Soils Sentek", "South Australia and New South Wales", "Sand to Clay", 0.232, 0.41, -0.021, 0.918, 0.039, 101, "Dalton, M., Treijs, A., Buss, P., Rasic, J., Lindop, M., Mpezenzi, T., Elenjikkal Aloysius, L., Marks, S., Tomich, R., D’aloia, A. and Penberthy, D. (2016)", "IrriMax");
                // The soil description here writes a colon straight before the bracket, unlike the
                // other bracketed descriptions. The text is stored exactly as written.
                CalibrationCurve calibrationData15 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Heavy_Clay_Sentek, "Drill & Drop Heavy Clay Sentek", "Narrabri, NSW", "Clay:[C:S:St = 48:21:32 (USA)]", 0.003, 1.487, 0.27, 0.917, 0.032, 23, "Dalton, M., Treijs, A., Lindop, M., Dunn, J., Rasic, J. and Penberthy, D. (2016)", "IrriMax");
                // The source text here is much longer than most and holds a full citation, and it
                // is passed as a single string argument.
                CalibrationCurve calibrationData16 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Sand_Sentek, "Drill & Drop Sand Sentek", "Caurnamont, SA", "Very Weak Loamy Sand [C:S:St = 2.6:94:3.2 (USA)]", 0.092, 0.555, 0.189, 0.911, 0.087, 35, "Dalton, M., Buss, P., Mpezenzi, T., Rasic, J. and Marks, S. (2015) Real-time 2D visualization of soil fertilizer dynamic..., Int.Sym.Ecologically Sound Fertilization Strategies for Field Vegetable Production, May 18-22 Beijing, China, ISHS & BAAFS (Publ.)", "IrriMax");
                // Third entry of the silt-loam trio. Its whole number, 19, is lower than the 26
                // used by the other two.
                CalibrationCurve calibrationData17 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Silt_Loam_Sentek, "Drill & Drop Silt Loam Sentek", "Woodside, SA", "Silt Loam [C:S:St = 11:29:61 (USA)]", 0.446, 0.271, -0.227, 0.93, 0.021, 19, "Dalton, M., Treijs, A., Elenjikkal Aloysius, L., Rasic, J. and Tomich, R. (2016)", "IrriMax");
                // Third entry of the silty-clay-loam trio, and the last of the five entries in
                // this family of titles that pass a non-zero fifth decimal.
                CalibrationCurve calibrationData18 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Silty_Clay_Loam_Sentek, "Drill & Drop Silty Clay Loam Sentek", "Aldinga, SA", "Silty Clay Loam with Limestone [C:S:St = 38:8:54 (USA)]", 1.072, 0.209, -1.169, 0.867, 0.014, 27, "Dalton, M., Treijs, A., Lindop, M., Rasic, J. and D’aloia, A. (2016)", "IrriMax");
                // Goes back to a fifth decimal of 0 and passes a second decimal of 0.0520, the
                // smallest second value in the list.
                CalibrationCurve calibrationData19 = new CalibrationCurve(CalibrationCurveName.Drill_and_Drop_Silty_Sand_in_KTS_USA, "Drill & Drop Silty Sand (KTS, USA)", "Mississippi, USA", "Silty Sand", 2.475, 0.0520, -2.077, 0.934, 0, 40, "Dalton, M., Buss, P. and Koos, W. (2016)", "IrriMax");
                // Carries the largest whole number in the list (381). Its title marks it as a
                // combined set, in line with the other combined entries noted at entry 2.
                CalibrationCurve calibrationData20 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Calibration_42_Sentek, "EnviroSCAN Calibration 42 Sentek", "Australia", "Fine Sand to Clay", 0.1516, 0.4836, 0.0967, 0.8261, 0, 381, "Dalton, M.R., Combined Data from 12 EnviroSCAN Calibrations (2018)", "IrriMax");
                // Entries 21, 61 and 62 share this source text and all pass a non-zero fifth
                // decimal (0.0441, 0.0272, 0.0370).
                CalibrationCurve calibrationData21 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Clay_Loam_NOVA, "EnviroSCAN Clay Loam NOVA", "Roseworthy, University of Adelaide National Olive Variety Assessment (NOVA) Project", "Clay Loam, 40-100cm", 0.0925, 0.5918, 0.2646, 0.8231, 0.0441, 18, "Dalton, M., Barrett, B., Andrews, P. & Buss, P. (2011) The Use of the Evapotranspiration Stress Index (ETSI) to Guide Irrigation. Proc. XXVIII th IHC Olive Trends Symposium, J. Tous et al. (Eds.)  Acta Hort. 924, ISHS.", "IrriMax");
                // From here, many entries pass exactly 1.000 as the second decimal: this one, 23,
                // 24, all thirty-six depth entries from 25 to 60, and 64 and 65. Entries 22, 23,
                // 24, 64 and 65 also share one source text.
                CalibrationCurve calibrationData22 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Clay_USDA, "EnviroSCAN Clay USDA", "United States Department of Agriculture, Water Management Research Laboratory, Fresno, California", "Clay [1.01 g/cm3, C:S:St = 49:16:35 (USA)]", 0.012, 1.000, 0.416, 0.979, 0, 40, "Mead, R.M., Ayars, J.E. and Liu, J. 1995 ASAE Summer Meeting, Paper No. 95-3264. ASAE St Joseph, US", "IrriMax");
                // Same location and source text as entry 22. This entry differs from it only in
                // the title, the soil text and the first, third and fourth decimals.
                CalibrationCurve calibrationData23 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Coarse_Sand_USDA, "EnviroSCAN Coarse Sand USDA", "United States Department of Agriculture, Water Management Research Laboratory, Fresno, California", "Sand (1.3 g/cm3, 100% sand)", 0.017, 1.000, 0.268, 0.987, 0, 40, "Mead, R.M., Ayars, J.E. and Liu, J. 1995 ASAE Summer Meeting, Paper No. 95-3264. ASAE St Joseph, US", "IrriMax");
                // The combined entry for the same source as 22 and 23, with whole number 160.
                CalibrationCurve calibrationData24 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Combined_Soils_USDA, "EnviroSCAN Combined Soils USDA", "United States Department of Agriculture, Water Management Research Laboratory, Fresno, California", "Combined Soils (Sand, Sandy Loam, Clay)", 0.014, 1.000, 0.326, 0.973, 0, 160, "Mead, R.M., Ayars, J.E. and Liu, J. 1995 ASAE Summer Meeting, Paper No. 95-3264. ASAE St Joseph, US", "IrriMax");
                // Entries 25 to 60 form thirty-six depth entries: four sites with nine depths
                // each, at 10 to 80 cm in steps of 10 and then 100 cm, with no 90 cm entry. In all
                // of them the first decimal is 0.0254, the second 1.000, the fourth 0.580 and the
                // fifth 0. Only the third decimal changes with site and depth. The whole number is
                // 18 for the first three sites and 60 for the fourth.
                CalibrationCurve calibrationData25 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_10cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 10cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.0850, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Within one site, the only numeric difference between depths is the third
                // decimal. Here it is 0.1900, against 0.0850 at 10 cm.
                CalibrationCurve calibrationData26 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_20cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 20cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.1900, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData27 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_30cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 30cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.1360, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData28 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_40cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 40cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.1800, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData29 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_50cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 50cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.2060, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData30 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_60cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 60cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.2410, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData31 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_70cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 70cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.2210, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData32 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_80cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald : 80cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.2390, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // The last depth entry of the first site, with a third decimal of 0.2510. The
                // title writes ":100cm" without the space that the shallower titles have, so code
                // comparing titles as text would have to match it exactly.
                CalibrationCurve calibrationData33 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Emerald_100cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Emerald :100cm Hassall", "Emerald QLD, Australia", "Uniformly textured seasonally cracking clay. 65cm to C Horizon, very dark.", 0.0254, 1.000, 0.2510, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Second site. All nine of its third decimals are negative, running from -0.2750
                // at 10 cm to -0.1090 at 100 cm, though not steadily, since 30 cm gives -0.2240.
                CalibrationCurve calibrationData34 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_10cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 10cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.2750, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData35 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_20cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 20cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1700, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData36 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_30cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 30cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.2240, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData37 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_40cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 40cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1800, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData38 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_50cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 50cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1540, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData39 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_60cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 60cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1190, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData40 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_70cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 70cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1390, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData41 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_80cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri : 80cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1210, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Last depth entry of the second site.
                CalibrationCurve calibrationData42 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Narrabri_100cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Narrabri :100cm Hassall", "Narrabri NSW, Australia", "Uniformly textured seasonally cracking clay. >100cm to C Horizon, grey, slickensides.", 0.0254, 1.000, -0.1090, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Third site, still with whole number 18. Its third decimals mix signs, from
                // -0.1050 at 10 cm to 0.0610 at 100 cm.
                CalibrationCurve calibrationData43 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_10cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 10cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, -0.1050, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // The 20 cm entry of the third site passes exactly 0.0000 as its third decimal.
                CalibrationCurve calibrationData44 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_20cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 20cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0000, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData45 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_30cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 30cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, -0.0540, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData46 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_40cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 40cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, -0.0100, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData47 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_50cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 50cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0160, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData48 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_60cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 60cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0510, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData49 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_70cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 70cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0310, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData50 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_80cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie : 80cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0490, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData51 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Trangie_100cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Trangie :100cm Hassall", "Trangie NSW, Australia", "Uniformly textured seasonally cracking clay. 90cm to C Horizon, brown.", 0.0254, 1.000, 0.0610, 0.580, 0, 18, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Fourth site. It keeps the shared decimals of the group but passes 60 as the
                // whole number instead of 18. Its soil description is shorter and leaves out the
                // horizon details given for the other three sites.
                CalibrationCurve calibrationData52 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_10cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 10cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, -0.1250, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData53 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_20cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 20cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, -0.0200, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData54 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_30cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 30cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, -0.0740, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData55 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_40cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 40cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, -0.0300, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData56 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_50cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 50cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, -0.0040, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData57 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_60cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 60cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, 0.0310, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData58 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_70cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 70cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, 0.0110, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                CalibrationCurve calibrationData59 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_80cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren : 80cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, 0.0290, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Last of the thirty-six depth entries. Its third decimal is 0.0410.
                CalibrationCurve calibrationData60 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Heavy_Cracking_Clay_Warren_100cm_Hassall, "EnviroSCAN Heavy Cracking Clay - Warren :100cm Hassall", "Warren NSW, Australia", "Uniformly textured seasonally cracking clay", 0.0254, 1.000, 0.0410, 0.580, 0, 60, "Hulme, P., (1997) Calibration of EnviroSCAN in Cracking Clay Soil at Three Locations in Eastern Australia.", "IrriMax");
                // Entries 61 and 62 share their source text with entry 21. Their soil descriptions
                // add a depth range, 0-40cm and 0-100cm.
                CalibrationCurve calibrationData61 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Light_Medium_Clay_NOVA, "EnviroSCAN Light Medium Clay NOVA", "Roseworthy, University of Adelaide National Olive Variety Assessment (NOVA) Project", "Light-Medium Clay, 0-40cm", 0.2536, 0.3985, -0.0088, 0.9823, 0.0272, 12, "Dalton, M., Barrett, B., Andrews, P. & Buss, P. (2011) The Use of the Evapotranspiration Stress Index (ETSI) to Guide Irrigation. Proc. XXVIII th IHC Olive Trends Symposium, J. Tous et al. (Eds.)  Acta Hort. 924, ISHS.", "IrriMax");
                CalibrationCurve calibrationData62 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Light_Medium_Clay_over_Clay_Loam_NOVA, "EnviroSCAN Light Medium Clay over Clay Loam NOVA", "Roseworthy, University of Adelaide National Olive Variety Assessment (NOVA) Project", "Light-Medium Clay over Clay Loam, 0-100cm", 0.2734, 0.3772, -0.0288, 0.9363, 0.0370, 30, "Dalton, M., Barrett, B., Andrews, P. & Buss, P. (2011) The Use of the Evapotranspiration Stress Index (ETSI) to Guide Irrigation. Proc. XXVIII th IHC Olive Trends Symposium, J. Tous et al. (Eds.)  Acta Hort. 924, ISHS.", "IrriMax");
                // Passes 0 as the third decimal and 15 as the whole number. Its long soil
                // description is stored as one string.
                CalibrationCurve calibrationData63 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Mattapex_Silt_Loam_USDA, "EnviroSCAN Mattapex Silt Loam USDA", "USDA-ARS Beltsville Agricultural Research Center, Beltsville, USA", "Mattapex silt loam Ap Horizon (1.24-1.58 g/cm3, C:S:St = 9:35:56 (USA), 0.08 g kg-1 organic C)", 0.1660, 0.4615, 0, 0.9920, 0, 15, "Coefficients derived from Paltineanu, I. and Starr, J.(1997) Soil Sci Soc of Amer J 61(6):1576-1585", "IrriMax");
                // Entries 64 and 65 differ only in their titles and soil texts, in the third
                // decimal (0.3260 against 0.3720) and in the fourth decimal (0.965 against 0.987).
                // Everything else matches, so the first argument is what separates them.
                CalibrationCurve calibrationData64 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Sandy_Loam_val_1_point_3_g_per_cm3_from_USDA, "EnviroSCAN Sandy Loam (1.3 g/cm3) USDA", "United States Department of Agriculture, Water Management Research Laboratory, Fresno, California", "Sandy Loam (1.3 g/cm3, C:S:St = 19:59:22 (USA))", 0.0130, 1.000, 0.3260, 0.965, 0, 40, "Mead, R.M., Ayars, J.E. and Liu, J. 1995 ASAE Summer Meeting, Paper No. 95-3264. ASAE St Joseph, US", "IrriMax");
                // The soil text here has one fewer closing bracket than the text of entry 64. It
                // is stored as written.
                CalibrationCurve calibrationData65 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Sandy_Loam_val_1_point_5_g_per_cm3_from_USDA, "EnviroSCAN Sandy Loam (1.5 g/cm3) USDA", "United States Department of Agriculture, Water Management Research Laboratory, Fresno, California", "Sandy Loam (1.5 g/cm3, C:S:St = 19:59:22 (USA)", 0.0130, 1.000, 0.3720, 0.987, 0, 40, "Mead, R.M., Ayars, J.E. and Liu, J. 1995 ASAE Summer Meeting, Paper No. 95-3264. ASAE St Joseph, US", "IrriMax");
                // Entries 66 to 68 share one source text and all pass a non-zero fifth decimal.
                // This entry has the largest first decimal in the whole list (2.2854).
                CalibrationCurve calibrationData66 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Sandy_Loam_RBGM, "EnviroSCAN Sandy Loam RBGM", "Royal Botanic Gardens, Melbourne", "Sandy Loam, 30-50cm", 2.2854, 0.1298, -2.6820, 0.8025, 0.0410, 12, "Symes, P., Dalton, M., Buss, P., Liu, S. & Connellan, G. (2010) Developments in soil moisture sensing for improved landscape water management. Proc. IAL Conference and Exhibition, Sydney Convention and Exhibition Centre, Darling Harbour, 8th-10th June.", "IrriMax");
                // Passes 0.0000 as its third decimal, unlike entries 66 and 68 from the same
                // source, which pass large negative values.
                CalibrationCurve calibrationData67 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Sandy_Organic_Loam_over_Sandy_Loam_RBGM, "EnviroSCAN Sandy Organic Loam over Sandy Loam RBGM", "Royal Botanic Gardens Melbourne", "Sandy Loam, Organic, 10-50cm", 0.0690, 0.7553, 0.0000, 0.9070, 0.0100, 19, "Symes, P., Dalton, M., Buss, P., Liu, S. & Connellan, G. (2010) Developments in soil moisture sensing for improved landscape water management. Proc. IAL Conference and Exhibition, Sydney Convention and Exhibition Centre, Darling Harbour, 8th-10th June.", "IrriMax");
                // The last curve created, with the smallest whole number in the list (7) and a
                // third decimal of -2.2491.
                CalibrationCurve calibrationData68 = new CalibrationCurve(CalibrationCurveName.EnviroSCAN_Sandy_Organic_Loam_RBGM, "EnviroSCAN Sandy Organic Loam RBGM", "Royal Botanic Gardens, Melbourne", "Sandy Organic Loam, 10-20cm", 1.6597, 0.1876, -2.2491, 0.9692, 0.0297, 7, "Symes, P., Dalton, M., Buss, P., Liu, S. & Connellan, G. (2010) Developments in soil moisture sensing for improved landscape water management. Proc. IAL Conference and Exhibition, Sydney Convention and Exhibition Centre, Darling Harbour, 8th-10th June.", "IrriMax");
                // Appending starts only after all 68 objects exist. If any constructor call above
                // throws, nothing has been added, Count stays 0, and the next call starts again
                // with an empty list instead of keeping part of the catalogue. Each local
                // calibrationDataN ends up at index N-1, so entry 1 is at index 0.
                curveData.Add(calibrationData1);
                curveData.Add(calibrationData2);
                curveData.Add(calibrationData3);
                curveData.Add(calibrationData4);
                curveData.Add(calibrationData5);
                curveData.Add(calibrationData6);
                curveData.Add(calibrationData7);
                curveData.Add(calibrationData8);
                curveData.Add(calibrationData9);
                curveData.Add(calibrationData10);
                curveData.Add(calibrationData11);
                curveData.Add(calibrationData12);
                curveData.Add(calibrationData13);
                curveData.Add(calibrationData14);
                curveData.Add(calibrationData15);
                curveData.Add(calibrationData16);
                curveData.Add(calibrationData17);
                curveData.Add(calibrationData18);
                curveData.Add(calibrationData19);
                curveData.Add(calibrationData20);
                curveData.Add(calibrationData21);
                curveData.Add(calibrationData22);
                curveData.Add(calibrationData23);
                curveData.Add(calibrationData24);
                // Entry 25, the first of the depth group, lands at index 24, and the group runs
                // through index 59.
                curveData.Add(calibrationData25);
                curveData.Add(calibrationData26);
                curveData.Add(calibrationData27);
                curveData.Add(calibrationData28);
                curveData.Add(calibrationData29);
                curveData.Add(calibrationData30);
                curveData.Add(calibrationData31);
                curveData.Add(calibrationData32);
                curveData.Add(calibrationData33);
                curveData.Add(calibrationData34);
                curveData.Add(calibrationData35);
                curveData.Add(calibrationData36);
                curveData.Add(calibrationData37);
                curveData.Add(calibrationData38);
                curveData.Add(calibrationData39);
                curveData.Add(calibrationData40);
                curveData.Add(calibrationData41);
                curveData.Add(calibrationData42);
                curveData.Add(calibrationData43);
                curveData.Add(calibrationData44);
                curveData.Add(calibrationData45);
                curveData.Add(calibrationData46);
                curveData.Add(calibrationData47);
                curveData.Add(calibrationData48);
                curveData.Add(calibrationData49);
                curveData.Add(calibrationData50);
                curveData.Add(calibrationData51);
                curveData.Add(calibrationData52);
                curveData.Add(calibrationData53);
                curveData.Add(calibrationData54);
                curveData.Add(calibrationData55);
                curveData.Add(calibrationData56);
                curveData.Add(calibrationData57);
                curveData.Add(calibrationData58);
                curveData.Add(calibrationData59);
                curveData.Add(calibrationData60);
                // Entry 61 lands at index 60, straight after the last depth entry.
                curveData.Add(calibrationData61);
                curveData.Add(calibrationData62);
                curveData.Add(calibrationData63);
                curveData.Add(calibrationData64);
                curveData.Add(calibrationData65);
                curveData.Add(calibrationData66);
                curveData.Add(calibrationData67);
                // After this final append, Count is 68, the last index is 67, and every later call
                // skips the block.
                curveData.Add(calibrationData68);
            }
        }

        /// <summary>
        /// Returns 1 for every name passed. The body reads neither the argument nor curveData, so
        /// the result is the same whether or not populateCurveData has run.
        /// </summary>
        public double PercentToMillimetersPerDay(CalibrationCurveName name)
        {
            double returnValue = 1;
            return returnValue;
        }

        /// <summary>
        /// Returns 2 for every name passed. Like the method above, it reads neither the argument
        /// nor the shared list, so its result does not depend on the order of calls.
        /// </summary>
        public double MillimetersPerDayToPercent(CalibrationCurveName name)
        {
            double returnValue = 2;
            return returnValue;
        }
    }
}
