using System;

namespace GarraDor
{
    /// <summary>
    /// Additional data needed for LCB interactions.
    /// </summary>
    public class CarID
    {
        public string AAR = "";
        public string Config = "";
        public string RR = "";
        public string NO = "";
        private string oldFormat = null;
        public override string ToString()
        {
            // Built on the first call and cached, so later field changes do not show. Example: XM,
            // no config, SOLLENEX, 12 gives "XM SOLLENEX 12".
            if (oldFormat == null)
                oldFormat = (AAR +
                    (Config != "" ? " " + Config : "") +
                    " " + RR + " " + NO).Trim();
            return oldFormat;
        }
    }
}
