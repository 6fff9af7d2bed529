/*
 * 0 is Weekly, and every other value equals its day interval, from 1 for Daily to 6 for
 * Every_6_Days.
 */
namespace RenraTec.Models
{
    public enum WelsaRexchedulerFrequency
    {
        Weekly                              = 0,
        Daily                               = 1,
        Every_2_Days                        = 2,
        Every_3_Days                        = 3,
        Every_4_Days                        = 4,
        Every_5_Days                        = 5,
        Every_6_Days                        = 6
    }
}
