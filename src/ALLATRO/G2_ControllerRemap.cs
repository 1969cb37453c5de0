namespace ALLATRO
{
    public static class G2_ControllerRemap
    {
        /// <summary>
        /// True while the controller remap menu is open.
        /// </summary>
        public static bool showMenu;
    }
}
