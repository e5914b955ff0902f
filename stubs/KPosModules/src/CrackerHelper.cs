// Plain stand-in for CrackerHelper, which the shell calls once on every load
// (ShellView.Window_Loaded: CrackerHelper.Cracker(30)). Nothing in the repo says what it does:
// its name and argument are all the code shows. It is a check whose behaviour is unknown, so this
// stand-in neither invents one nor lets it pass: it refuses by throwing.
using System;

namespace K.Core.Tools
{
    public static class CrackerHelper
    {
        public static void Cracker(int value)
        {
            throw new NotSupportedException("CrackerHelper.Cracker is not in the repo; its check cannot run here.");
        }
    }
}
