/*
 * Holds the options parsed from the command line for a console run; Mode starts as Unknown and
 * FromPipeline as false until Main sets them.
 */
using LDDC.Enums;

namespace LDDC.Strategies
{
    public class ConsoleStartupArguments
    {
        public string ConnectionString { get; set; }
        public string DatasetPath { get; set; }
        public bool FromPipeline { get; set; }
        public ConsoleMode Mode { get; set; }

        public ConsoleStartupArguments()
        {
            Mode = ConsoleMode.Unknown;
            FromPipeline = false;
        }
    }
}
