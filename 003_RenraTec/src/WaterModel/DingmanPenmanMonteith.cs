/*
 * Computes a Penman-Monteith evapotranspiration rate and a canopy interception loss rate from
 * twelve inputs fixed at construction. Each public method derives one intermediate quantity from
 * the stored fields or from other methods, recomputing the whole chain on every call with no
 * caching. Temperature is shifted by 273.2 wherever an absolute temperature is needed.
 */
using System;

namespace RenraTec.WaterModel
{
    public class DingmanPenmanMonteith
    {
        //inputs stored for use in calculations
        private double value_z_veg = Double.MinValue;
        private double value_fs = Double.MinValue;
        private double value_c_times_leaf__mm_per_s = Double.MinValue;
        private double value_a = Double.MinValue;
        private double value_LAI = Double.MinValue;
        private double value_P = Double.MinValue;
        private double value_clearSkyRadiation_Kcs = Double.MinValue;
        private double value_cloudCover_C = Double.MinValue;
        private double value_Ta = Double.MinValue;
        private double value_Wa = Double.MinValue;
        private double value_va__m_per_s = Double.MinValue;
        private double value_deltaTheta__cm = Double.MinValue;

        public DingmanPenmanMonteith(double z_veg, double fs, double c_times_leaf__mm_per_s, double a, double LAI, double P, double clearSkyRadiation_Kcs, double cloudCover_C, double Ta, double Wa, double va__m_per_s, double deltaTheta__cm)
        {
            // Cloud cover is the only input checked; anything outside 0 to 1 throws, and the
            // others are stored as given, replacing the MinValue defaults.
            if (cloudCover_C < 0 || cloudCover_C > 1) { throw new Exception("cloudCover_C must be between 0 to 1."); }

            //all the data to support use in calculations (once we know it is valid)
            value_z_veg = z_veg;
            value_fs = fs;
            value_c_times_leaf__mm_per_s = c_times_leaf__mm_per_s;
            value_a = a;
            value_LAI = LAI;
            value_P = P;
            value_clearSkyRadiation_Kcs = clearSkyRadiation_Kcs;
            value_cloudCover_C = cloudCover_C;
            value_Ta = Ta;
            value_Wa = Wa;
            value_va__m_per_s = va__m_per_s;
            value_deltaTheta__cm = deltaTheta__cm;
        }
        public double rho_w__kg_per_m_per_m_per_m()
        {
            // At Ta = 3.98 the power term vanishes and the density is exactly 1000; it falls on
            // either side of that temperature.
            return 1000 - 0.019549 * Math.Pow(Math.Abs(value_Ta - 3.98), 1.68);
        }
        public double rho_a__kg_per_m_per_m_per_m()
        {
            return value_P / ((value_Ta + 273.2) * 0.288);
        }
        public double lambda_v__MJ_per_kg()
        {
            // Example: Ta = 20 gives 2.50 - 0.0472 = 2.4528.
            return 2.50 - 0.00236 * value_Ta;
        }
        public double K_plus_L__MJ_per_m_per_m_per_day()
        {
            return Kin__MJ_per_m_per_m_per_day() * (1.0 - value_a) + L__MJ_per_m_per_m_per_day();
        }
        public double e_times_a__kPa()  //This is e*a so we technically need another parenthesis  0.611exp((17.3ta/(tacrop+237.3))
        {
            return 0.611 * Math.Exp((17.3 * value_Ta) / (value_Ta + 237.3));
        }
        public double delta__kPa_per_K()
        {
            // At Ta = 0 the saturation term is 0.611, which cancels the divisor, leaving 2508.3 /
            // 237.3^2, about 0.0445.
            return (2508.3 / Math.Pow(value_Ta + 237.3, 2.0) * e_times_a__kPa()) / 0.611;
        }
        public double gamma__kPa_per_K()
        {
            return (0.001005 * value_P) / (0.622 * lambda_v__MJ_per_kg());
        }
        public double ea__kPa()
        {
            // Wa scales the saturation pressure, so Wa = 1 makes ea equal to it and makes
            // delta_e_a below zero.
            return (e_times_a__kPa()) * value_Wa;
        }
        public double Kin__MJ_per_m_per_m_per_day()
        {
            //eqn 3.10
            double A = value_clearSkyRadiation_Kcs;
            // The smaller of Kcs and this cloud term multiplies Kcs; with cover 0 the term is
            // 1.035, with cover 1 it is 0.355.
            double B = 0.355 + 0.68 * (1.0 - value_cloudCover_C);
            double C = A;
            if (B < A) { C = B; }
            return C * value_clearSkyRadiation_Kcs;
        }
        public double epsilon_a_t__nounits()
        {
            double A = ea__kPa() / (value_Ta + 273.2); //valid if ea[kPa]
            double B = (1.72 * Math.Pow(A, 1.0 / 7.0) * (1.0 + 0.22 * Math.Pow(value_cloudCover_C, 2.0)));
            return B;
        }
        public double L__MJ_per_m_per_m_per_day() //incoming thermal radiation 
        {
            // The result is negative whenever the emissivity from epsilon_a_t__nounits is below 1.
            return (epsilon_a_t__nounits() - 1) * 4.90E-09 * Math.Pow(value_Ta + 273.2, 4.0);
        }
        public double delta_e_a__kPa()
        {
            return (e_times_a__kPa()) * (1.0 - value_Wa);
        }
        public double delta_rho_v__kg_per_m_per_m_per_m()
        {
            return 2.17 * delta_e_a__kPa() / (value_Ta + 273.2);
        }
        public double function_Kin__nounits()
        {
            return 12.78 * Kin__MJ_per_m_per_m_per_day() / (11.57 * Kin__MJ_per_m_per_m_per_day() + 104.4);
        }
        public double function_Ta__nounits()
        {
            // Ta above 40 raises a negative base to a non-integer power, which Math.Pow returns as
            // NaN.
            return value_Ta * Math.Pow(40.0 - value_Ta, 1.18) / 691.0;
        }
        public double function_delta_rho_v__nounits()
        {
            // Both branches meet at the threshold, since 1.00 - 66.6 * 0.01152 is about 0.233, so
            // the factor is continuous there.
            if (delta_rho_v__kg_per_m_per_m_per_m() < 0.01152) { return 1.00 - 66.6 * delta_rho_v__kg_per_m_per_m_per_m(); }
            else
            {
                return 0.233;
            }
        }
        public double function_delta_theta__nounits()
        {
            // At zero the factor is 0.99881; from 8.4 upward it is 0, which makes Cleaf and Ccan
            // zero.
            if (value_deltaTheta__cm < 8.4)
            {
                return 1.00 - 0.00119 * Math.Exp(0.81 * value_deltaTheta__cm);
            }
            else
            { return 0.0; }
        }
        public double function_function_Kin_times_function_Ta_times_function_delta_rho_v_times_function_delta_theta__nounits()
        {
            return function_Kin__nounits() * function_Ta__nounits() * function_delta_rho_v__nounits() * function_delta_theta__nounits();
        }
        public double Cat__mm_per_s()
        {
            // Example: z_veg = 1 and va = 2 give ln(2.3 / 0.1) = ln 23, about 3.135, squared about
            // 9.83, so 2000 / 61.4, about 32.6.
            return 1000.0 * value_va__m_per_s / (6.25 * (Math.Pow(Math.Log(((value_z_veg + 2.0 - 0.7 * value_z_veg) / (0.1 * value_z_veg))), 2.0)));
        }
        public double Cleaf__mm_per_s()
        {
            return value_c_times_leaf__mm_per_s * function_function_Kin_times_function_Ta_times_function_delta_rho_v_times_function_delta_theta__nounits();
        }
        public double Ccan__mm_per_s()
        {
            return
            value_fs * value_LAI * Cleaf__mm_per_s();
        }
        public double Penman_Monteith_ET_Rate__mm_per_s()
        {
            // The 86400 turns the daily radiation term into a per-second one; with a positive Cat
            // and a zero Ccan, Cat / Ccan is infinite in double arithmetic and the rate evaluates
            // to zero instead of throwing.
            return ((1000.0 * delta__kPa_per_K() * K_plus_L__MJ_per_m_per_m_per_day() / 86400.0) + rho_a__kg_per_m_per_m_per_m() * 0.001005 * Cat__mm_per_s() * e_times_a__kPa() * (1.0 - value_Wa))
                / (rho_w__kg_per_m_per_m_per_m() * lambda_v__MJ_per_kg() * (delta__kPa_per_K() + gamma__kPa_per_K() * (1.0 + Cat__mm_per_s() / Ccan__mm_per_s())));
        }
        public double Penman_Monteith_ET_Rate__mm_per_day()
        {
            // Multiplies the per-second rate by 86400 seconds per day.
            return Penman_Monteith_ET_Rate__mm_per_s() * 86400.0;
        }
        public double Canopy_interception_loss_rate__mm_per_s()
        {
            // Same expression as the ET rate without the Cat / Ccan term, so canopy conductance
            // has no effect here.
            return ((1000.0 * delta__kPa_per_K() * K_plus_L__MJ_per_m_per_m_per_day() / 86400.0) + rho_a__kg_per_m_per_m_per_m() * 0.001005 * Cat__mm_per_s() * e_times_a__kPa() * (1.0 - value_Wa))
                    / (rho_w__kg_per_m_per_m_per_m() * lambda_v__MJ_per_kg() * (delta__kPa_per_K() + gamma__kPa_per_K()));
        }
        public double Canopy_interception_loss_rate__mm_per_day()
        {
            return Canopy_interception_loss_rate__mm_per_s() * 86400.0;
        }
    }
}
