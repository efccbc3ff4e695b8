/*
 * Builds and checks a chain of three 12-int unlock keys: client A, then server A, then client B.
 * Each key mixes one row of the 3x4 prime table from SetPrimes with four pseudo-random values from
 * the shared static CStyleRand. The client A randoms are seeded from the clock. Server A is seeded
 * from element 10 of the stored client A key, and client B from element 10 of the stored server A
 * key. So a later key can only be generated or verified after the earlier key has been generated
 * or verified on the same instance.
 */
using System;

namespace BRASATEC.Application.Licensing
{
	public class UnlockModule
	{
		#region Constants
		const int LOCKNUM = 4;
		#endregion

		#region Variables
		/// <summary>
		/// Row 0 feeds client A keys, row 1 feeds server A keys and row 2 feeds client B keys.
		/// </summary>
		int [,] m_aaiPrimes						= new int[3,LOCKNUM];
		/// <summary>
		/// These hold the last key generated or verified at each stage, and element 10 of each
		/// seeds the next stage.
		/// </summary>
		int [] m_aiClientUnlockAKey				= new int[3*LOCKNUM];
		int [] m_aiServerUnlockAKey				= new int[3*LOCKNUM];
		int [] m_aiClientUnlockBKey				= new int[3*LOCKNUM];
		#endregion

		#region Constructors
		public UnlockModule()
		{
			Init();
		}
		#endregion

		#region Public Interface
		public void Init()
		{
			m_aaiPrimes.Initialize();
			m_aiClientUnlockAKey.Initialize();
			m_aiServerUnlockAKey.Initialize();
			m_aiClientUnlockBKey.Initialize();
		}
		/// <summary>
		/// Copies only the first 3x4 block of the table. It must run before any key is generated,
		/// or every prime used is zero.
		/// </summary>
		public void SetPrimes( int[,] aaiPrimes )
		{
			for( int i=0; i<3; i++ )
			{
				for( int j=0; j<LOCKNUM; j++ )
				{
					m_aaiPrimes[i,j] = aaiPrimes[i,j];
				}
			}
		}
		public void GenerateClientUnlockAKey( ref int[] aiKey )
		{
			int[] aiRandoms = new int[LOCKNUM];
			// Seed 0 makes GenerateRandoms use the clock, so each client A key differs.
			GenerateRandoms( 0, ref aiRandoms );
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[0,0],
												  m_aaiPrimes[0,1],
												  m_aaiPrimes[0,2],
												  m_aaiPrimes[0,3]};
			GenerateKey( aiPrimes, aiRandoms, ref m_aiClientUnlockAKey );
			aiKey = new int[12];
			m_aiClientUnlockAKey.CopyTo(aiKey,0);
		}
		public bool VerifyClientUnlockAKey( int[] aiKey )
		{
			// The supplied key is stored before it is checked, so even a failed check replaces the
			// stored key that the next stage seeds from.
			aiKey.CopyTo(m_aiClientUnlockAKey,0);
			// The randoms are read back from the key itself, at positions 2, 5, 8 and 11. As a
			// result only the primes and the checksums are actually checked.
			int[] aiRandoms = new int[LOCKNUM]{	m_aiClientUnlockAKey[2],
												  m_aiClientUnlockAKey[5],
												  m_aiClientUnlockAKey[8],
												  m_aiClientUnlockAKey[11] };
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[0,0],
												  m_aaiPrimes[0,1],
												  m_aaiPrimes[0,2],
												  m_aaiPrimes[0,3] };
			int[] aiClientUnlockAKeyVerify = new int[3*LOCKNUM];
			GenerateKey( aiPrimes, aiRandoms, ref aiClientUnlockAKeyVerify );
			for( int i=0; i<3*LOCKNUM; i++ )
			{
				if( aiClientUnlockAKeyVerify[i] != m_aiClientUnlockAKey[i] )
				{
					return false;
				}
			}
			return true;
		}
		public void GenerateServerUnlockAKey( ref int[] aiKey )
		{
			int[] aiRandoms = new int[LOCKNUM];
			// After any GenerateKey, element 10 is nonzero, so this seed is deterministic. Before
			// a client A key exists it is 0, and the clock is used.
			GenerateRandoms( m_aiClientUnlockAKey[10], ref aiRandoms );
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[1,0],
												  m_aaiPrimes[1,1],
												  m_aaiPrimes[1,2],
												  m_aaiPrimes[1,3]};
			GenerateKey( aiPrimes, aiRandoms, ref m_aiServerUnlockAKey );
			aiKey = new int[12];
			m_aiServerUnlockAKey.CopyTo(aiKey,0);
		}
		public bool VerifyServerUnlockAKey( int[] aiKey )
		{
			aiKey.CopyTo(m_aiServerUnlockAKey,0);
			int[] aiRandoms = new int[LOCKNUM];
			// The randoms are regenerated from the stored client A key rather than read from the
			// supplied key. That key must therefore be the same one the server used.
			GenerateRandoms( m_aiClientUnlockAKey[10], ref aiRandoms );
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[1,0],
												  m_aaiPrimes[1,1],
												  m_aaiPrimes[1,2],
												  m_aaiPrimes[1,3]};
			int[] aiServerUnlockAKeyVerify = new int[3*LOCKNUM];
			GenerateKey( aiPrimes, aiRandoms, ref aiServerUnlockAKeyVerify );
			for( int i=0; i<3*LOCKNUM; i++ )
			{
				if( aiServerUnlockAKeyVerify[i] != m_aiServerUnlockAKey[i] )
				{
					return false;
				}
			}
			return true;
		}
		public void GenerateClientUnlockBKey( ref int[] aiKey )
		{
			int[] aiRandoms = new int[LOCKNUM];
			GenerateRandoms( m_aiServerUnlockAKey[10], ref aiRandoms );
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[2,0],
												  m_aaiPrimes[2,1],
												  m_aaiPrimes[2,2],
												  m_aaiPrimes[2,3]};
			GenerateKey( aiPrimes, aiRandoms, ref m_aiClientUnlockBKey );
			aiKey = new int[12];
			m_aiClientUnlockBKey.CopyTo(aiKey,0);
		}
		public bool VerifyClientUnlockBKey( int[] aiKey )
		{
			aiKey.CopyTo(m_aiClientUnlockBKey,0);
			int[] aiRandoms = new int[LOCKNUM];
			GenerateRandoms( m_aiServerUnlockAKey[10], ref aiRandoms );
			int[] aiPrimes = new int[LOCKNUM]{	m_aaiPrimes[2,0],
												  m_aaiPrimes[2,1],
												  m_aaiPrimes[2,2],
												  m_aaiPrimes[2,3]};
			int[] aiClientUnlockBKeyVerify = new int[3*LOCKNUM];
			GenerateKey( aiPrimes, aiRandoms, ref aiClientUnlockBKeyVerify );
			for( int i=0; i<3*LOCKNUM; i++ )
			{
				if( aiClientUnlockBKeyVerify[i] != m_aiClientUnlockBKey[i] )
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Main Algorithm
		/// <summary>
		/// Fills the slots in reverse order (3, 2, 1, 0), discarding fixed numbers of draws and
		/// reseeding between them. The same nonzero seed always gives the same four values, each in
		/// 0 to 32767.
		/// </summary>
		private void GenerateRandoms( int iSeed, ref int[] aiRandoms )
		{
			if( iSeed == 0 )
			{
				iSeed = DateTime.Now.Millisecond;
			}
			CStyleRand.Seed( iSeed );
			
			int iRandIndex;
			for( iRandIndex = 0; iRandIndex < 11; iRandIndex++ )
			{
				CStyleRand.Rand();
			}
			aiRandoms[3] = CStyleRand.Rand();

			for( iRandIndex = 0; iRandIndex < 151; iRandIndex++ )
			{
				CStyleRand.Rand();
			}
			aiRandoms[2] = CStyleRand.Rand();

			// Reseeding with the first value drawn makes the later values depend only on the seed
			// chain, not on how far the generator has advanced.
			CStyleRand.Seed( aiRandoms[3] );
			for( iRandIndex = 0; iRandIndex < 19; iRandIndex++ )
			{
				CStyleRand.Rand();
			}
			aiRandoms[1] = CStyleRand.Rand();

			CStyleRand.Seed( aiRandoms[3] + aiRandoms[2] + aiRandoms[1] + 17 );
			for( iRandIndex = 0; iRandIndex < 23; iRandIndex++ )
			{
				CStyleRand.Rand();
			}
			aiRandoms[0] = CStyleRand.Rand();			
		}
		/// <summary>
		/// Lays the key out in triples of prime, checksum and random. Primes go in elements 0, 3, 6
		/// and 9, checksums in 1, 4, 7 and 10, and randoms 0 to 3 in 2, 5, 8 and 11.
		/// </summary>
		private void GenerateKey( int [] aiPrimes, int [] aiRandoms, ref int[] aiKey )
		{
			aiKey[0] = aiPrimes[0];
			int iTotal = 0;
			for( int i=0; i<LOCKNUM; i++ )
			{
				// Pairs the primes in reverse with the randoms. For example, primes {2,3,5,7} and
				// randoms {1,2,3,4} give 7*1+5*2+3*3+2*4 = 34, then 20357 after the next line.
				iTotal += aiPrimes[LOCKNUM-i-1]*aiRandoms[i];
			}
			iTotal += 20323;
			aiKey[1] = Math.Abs(iTotal);
			aiKey[2] = aiRandoms[0];

			aiKey[3] = aiPrimes[1];
			iTotal = 0;
			for( int i=0; i<LOCKNUM; i++ )
			{
				iTotal += aiPrimes[i];
			}
			// (r3 - r2) can be negative, which is why Math.Abs is applied to the result.
			iTotal *= (aiRandoms[3]-aiRandoms[2]);
			iTotal += 23747;
			aiKey[4] = Math.Abs(iTotal);
			aiKey[5] = aiRandoms[1];

			aiKey[6] = aiPrimes[2];
			// iTotal is not reset here, so this sum continues from the signed value computed for
			// element 4.
			for( int i=0; i<LOCKNUM; i++ )
			{
				iTotal += aiRandoms[i];
			}
			// This throws DivideByZeroException when randoms 0 and 1 are equal.
			iTotal %= (aiRandoms[1]-aiRandoms[0]);
			iTotal *= aiPrimes[2];
			iTotal -= 19991;
			aiKey[7] = Math.Abs(iTotal);
			aiKey[8] = aiRandoms[2];

			aiKey[9] = aiPrimes[3];
			iTotal = 0;
			for( int i=0; i<LOCKNUM; i++ )
			{
				iTotal += aiRandoms[i];
				iTotal += aiPrimes[i];
			}
			iTotal += aiKey[1] + aiKey[4] + aiKey[7];
			iTotal *= 2053;
			// A zero total becomes 2053, so element 10 is never 0. This matters because the next
			// stage would otherwise fall back to a clock seed.
			if( iTotal == 0 )
			{
				iTotal = 2053;
			}
			aiKey[10] = Math.Abs(iTotal);
			aiKey[11] = aiRandoms[3];
		}
		#endregion

	}
}
