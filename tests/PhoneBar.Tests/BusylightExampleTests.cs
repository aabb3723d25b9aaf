/*
 * Runs the Busylight example and checks that it prints each predefined colour as its name and RGB
 * values, one per line.
 */
using System;
using System.IO;
using Xunit;

namespace PhoneBar.Tests
{
    public class BusylightExampleTests
    {
        [Fact]
        public void ExamplePrintsEachPredefinedColour()
        {
            var output = new StringWriter();
            // Console output is captured and restored in finally, so a failing Main does not leave
            // later tests writing into this buffer.
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                BusylightExample.Program.Main();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(new[] { "Red 255,0,0", "Green 0,255,0", "Blue 0,0,255", "Yellow 255,255,0", "Off 0,0,0" },
                output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
