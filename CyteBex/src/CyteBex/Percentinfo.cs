namespace CyteBex
{
    /// <summary>
    /// Progress of one named section of a Runnable, in whole percents.
    /// </summary>
    public class Percentinfo
    {
        private int _percent;

        public int PercentGet()
        {
            return _percent;
        }

        public void PercentReset()
        {
            _percent = 0;
        }

        /// <summary>
        /// Returns true only when the whole percent changed, so the caller updates the UI rarely.
        /// A zero total gives 0 %.
        /// </summary>
        public bool PercentSet(long currentValue, long totalValue)
        {
            int percent = totalValue > 0 ? (int)(currentValue * 100 / totalValue) : 0;
            if (percent == _percent)
                return false;
            _percent = percent;
            return true;
        }
    }
}
