namespace PELVAVIK_Ads
{
    /// <summary>
    /// Typed enum over ints: the static instances go to the adapter through Value, and the const
    /// ints serve in switch cases on received ad_type.
    /// </summary>
    public class ADS_Type
    {
        /// <summary>
        /// Controller_val
        /// </summary>
        public const int Controller_val = -1;
        /// <summary>
        /// Interstitial_val
        /// </summary>
        public const int Interstitial_val = 0;
        /// <summary>
        /// RewardVideo_val
        /// </summary>
        public const int RewardVideo_val = 1;
        /// <summary>
        /// Banner_val
        /// </summary>
        public const int Banner_val = 2;
        /// <summary>
        /// Native_Banner_val
        /// </summary>
        public const int Native_Banner_val = 3;
        /// <summary>
        /// Construction method
        /// </summary>
        /// <param name="val">Value.</param>
        private ADS_Type(int val)
        {
            // Value is set only here; the private setter and private constructor keep the five
            // instances fixed.
            Value = val;//编译器不能通过readonly属性
        }

        public int Value { get; private set; }
        /// <summary>
        /// Controller
        /// </summary>
        public static readonly ADS_Type Controller = new ADS_Type(Controller_val);
        /// <summary>
        /// Interstitial
        /// </summary>
        public static readonly ADS_Type Interstitial = new ADS_Type(Interstitial_val);
        /// <summary>
        /// RewardVideo
        /// </summary>
        public static readonly ADS_Type RewardVideo = new ADS_Type(RewardVideo_val);
        /// <summary>
        /// Banner
        /// </summary>
        public static readonly ADS_Type Banner = new ADS_Type(Banner_val);
        /// <summary>
        /// Native_Banner
        /// </summary>
        public static readonly ADS_Type Native_Banner = new ADS_Type(Native_Banner_val);
    }
}
