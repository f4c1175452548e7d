namespace EVVOTIA.Controllers
{
    public class MouseFunctions
    {
        // the mouse key chosen in the key settings
        public static int _selectedKey;
    }
}
