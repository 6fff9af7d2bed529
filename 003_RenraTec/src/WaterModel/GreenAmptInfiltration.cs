/*
 * Static Green-Ampt helper formulas for infiltration under steady rainfall.
 */
using System;

namespace RenraTec.WaterModel
{
    public class GreenAmptInfiltration
    {
        // https://dept.ceer.utexas.edu/sahs/page/34
        public static double infiltrationRate(double value_psi_f__cm, double value_K_s__cm_hr, double value_theta_s, double value_theta_i, double value_P)
        {
            // Suction 11, K_s 1, moisture gap 0.3 and P 2 give 11 × 1 × 0.3 / 1 = 3.3; a P equal
            // to K_s divides by zero.
            double f = Math.Abs(value_psi_f__cm) * value_K_s__cm_hr * (value_theta_s - value_theta_i) / (value_P - value_K_s__cm_hr);
            return f;
        }

        // https://dept.ceer.utexas.edu/sahs/page/34
        public static double pondingTime(double infiltrationRate, double value_p)
        {
            double pondingTime = infiltrationRate / value_p;
            return pondingTime;
        }
    }
}
