using UnityEngine;

namespace ALLATRO
{
    public static class G2_SlotMachine
    {
        private const int ReelSymbols = 4;
        private const int ExcellentWin = 50;
        private const int NormalWin = 10;
        private const int GoodWin = 1;

        /// <summary>
        /// Spins three reels: three alike pay the excellent win, two alike the normal win, none the
        /// good win.
        /// </summary>
        public static int SlotPull()
        {
            int a = Random.Range(0, ReelSymbols);
            int b = Random.Range(0, ReelSymbols);
            int c = Random.Range(0, ReelSymbols);
            if (a == b && b == c)
                return ExcellentWin;
            if (a == b || b == c || a == c)
                return NormalWin;
            return GoodWin;
        }
    }
}
