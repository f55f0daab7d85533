/*
 * Offers two named instances, ExtensionLogger and AuxiliaryLogger, whose ToString returns the
 * name; the private constructor blocks outside creation.
 */
namespace ArcMap10Connect.ConnectAddIn
{
    public class LoggerName
    {
        public static LoggerName ExtensionLogger = new LoggerName("ExtensionLogger");
        public static LoggerName AuxiliaryLogger = new LoggerName("AuxiliaryLogger");

        private string _name;

        private LoggerName(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
