/*
 * Pairs each System.DayOfWeek value with its name so the week can be offered as a list of choices.
 * The type holds only that pair and builds a fresh list on every call.
 */
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Model
{
    public class BdDayOfWeek
    {
        public int Id { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Returns seven entries from Sunday to Saturday. Each Id is the enum's integer (Sunday 0
        /// through Saturday 6), and each Description is the member's name, such as "Monday", which
        /// does not change with culture.
        /// </summary>
        public static IEnumerable<BdDayOfWeek> GetValues()
        {
            List<BdDayOfWeek> _ab = new List<BdDayOfWeek>
            {
                      new BdDayOfWeek { Id = (int)DayOfWeek.Sunday, Description = DayOfWeek.Sunday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Monday, Description = DayOfWeek.Monday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Tuesday, Description = DayOfWeek.Tuesday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Wednesday, Description = DayOfWeek.Wednesday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Thursday, Description = DayOfWeek.Thursday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Friday, Description = DayOfWeek.Friday.ToString() },
                      new BdDayOfWeek { Id = (int)DayOfWeek.Saturday, Description = DayOfWeek.Saturday.ToString() }
            };

            return _ab;
        }
    }
}
