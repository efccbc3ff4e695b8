/*
 * Plays standard Windows alert sounds through user32 MessageBeep. Each Tones value is passed
 * straight to it, and the parameterless Beep plays MB_OK.
 */
using System.Runtime.InteropServices;

namespace LClassWin.LClassCommon
{
	public class CMessageBeep
	{
		public enum Tones
		{
			MB_OK					= 0,
			MB_ICONHAND				= 0x00000010,
			MB_ICONQUESTION			= 0x00000020,
			MB_ICONEXCLAMATION		= 0x00000030,
			MB_ICONASTERISK			= 0x00000040
		}

		[DllImport("user32.dll", EntryPoint = "MessageBeep")]
		private static extern void Win32Beep( Tones tone );

		public static void Beep()
		{
			CMessageBeep.Beep( CMessageBeep.Tones.MB_OK );
		}
		public static void Beep(Tones tone)
		{
			CMessageBeep.Win32Beep( tone );
		}
	}
}
