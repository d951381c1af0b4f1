// Stand-in for the localisation asset (I2.Loc): no translation tables ship with the sources, so a
// term translates to itself, and Localize is a component with nothing to localise.
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term)
        {
            return Term;
        }
    }

    public class Localize : MonoBehaviour
    {
    }
}
