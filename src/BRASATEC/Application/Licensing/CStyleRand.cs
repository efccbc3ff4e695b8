/*
 * Keeps one shared static seed and advances it with a linear congruential step, so the same seed
 * always gives the same sequence.
 */
namespace BRASATEC.Application.Licensing
{
	public sealed class CStyleRand
	{
		#region Constructors
		private CStyleRand()
		{}
		#endregion
		
		#region Public Interface
		private static uint uiCurSeed = 1;
		public static void Seed( uint uiSeed )
		{
			uiCurSeed = uiSeed;
		}
		public static void Seed(int iSeed)
		{
			CStyleRand.Seed((uint) iSeed);
		}
		public static int Rand()
		{
			// The multiply and add use uint arithmetic, which wraps modulo 2^32 in the default
			// unchecked context; the result keeps bits 16 to 30, which gives 0 to 32767.
			uiCurSeed = (uiCurSeed * 214013) + 2531011;
			return (int)((uiCurSeed >> 16) & 0x7FFF);
		}
		#endregion
	}
}
