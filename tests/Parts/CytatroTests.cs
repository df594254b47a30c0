/*
 * Checks that ETCConstants.stCommands holds each ETC_COMMANDS member's name at the index one less
 * than its value, so value 1 sits at index 0.
 */
using System;
using Evsatro.CYTATRO;
using Xunit;

namespace Tests.Parts
{
    public class CytatroTests
    {
        [Fact]
        public void EachEtherCatCommandIsNamedAtItsValueLessOne()
        {
            foreach (ETCConstants.ETC_COMMANDS command in Enum.GetValues(typeof(ETCConstants.ETC_COMMANDS)))
            {
                // A member of value 0 would index -1 and throw, so this holds only if the enum
                // starts at 1.
                Assert.Equal(command.ToString(), ETCConstants.stCommands[(int)command - 1]);
            }
        }
    }
}
