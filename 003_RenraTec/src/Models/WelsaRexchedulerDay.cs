/*
 * Numbers the days from 0 for Sunday to 6 for Saturday, the same order and values as
 * System.DayOfWeek, so casting between the two maps each day to itself.
 */
namespace RenraTec.Models
{
    public enum WelsaRexchedulerDay
    {
        Sunday                              = 0,
        Monday                              = 1,
        Tuesday                             = 2,
        Wednesday                           = 3,
        Thursday                            = 4,
        Friday                              = 5,
        Saturday                            = 6
    }
}
