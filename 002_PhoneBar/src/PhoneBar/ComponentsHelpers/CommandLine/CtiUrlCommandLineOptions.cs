/*
 * Holds command-line options parsed with the CommandLine library: a required -u/--url value, plus
 * help text built automatically that includes any parsing errors.
 */
using CommandLine;
using CommandLine.Text;

namespace PhoneBar.ComponentsHelpers.CommandLine
{
    class CtiUrlCommandLineOptions
    {
        [Option('u', "url", Required = true, HelpText = "url to open.")]
        public string Url { get; set; }

        [HelpOption]
        public string GetUsage()
        {

            return HelpText.AutoBuild(this, current => { HelpText.DefaultParsingErrorsHandler(this, current); });
        }
    }
}
