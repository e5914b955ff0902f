/*
 * Declares FendaRelGykl, an empty class with no members or behavior.
 */
using System.Windows.Forms;

namespace EvneTro.ZenvaRel
{
    public class FendaRelGykl
    {  
        
    }
}
