namespace ALLATRO.SimpleTween
{
    /// <summary>
    /// Each maps the time fraction 0..1 to the value fraction.
    /// </summary>
    public static class Easing
    {
        public static float EaseLinear(float t)
        {
            return t;
        }

        public static float EaseIn(float t)
        {
            return t * t;
        }

        public static float EaseOut(float t)
        {
            return t * (2 - t);
        }

        /// <summary>
        /// Out to the end value at the half and back to the start at the end.
        /// </summary>
        public static float EaseKick(float t)
        {
            return 4 * t * (1 - t);
        }
    }
}
