using System;
using System.Linq;

/// <summary>
/// Decodes an 8-digit pairing code. From the high digits down: a 4-digit random code, a 2-digit URL
/// selector, and a 2-digit checksum.
/// </summary>
public class PairingCode
{
	//-----------------------------------------------------------------------
	//
	//	Description: ペアリングコードの解析クラス
	//
	//-----------------------------------------------------------------------
	private const int DIGITS_IN_RC       = 4;
	private const int DIGITS_IN_CHECKSUM = 2;
	private const int DIGITS_IN_USF      = 2;
	private const int TOTAL_DIGITS       = (DIGITS_IN_USF + DIGITS_IN_RC + DIGITS_IN_CHECKSUM);
	private const int LOOKUP_NTABLE_SIZE = 100;
	
	private const int UNINITIALIZED = -1;

	private int[] mUnMutateLookupTable;

	private int mDecipheredRandomCode;
	private int mDecipheredUrlSelectorField;

	public PairingCode()
	{
		mUnMutateLookupTable = new int[LOOKUP_NTABLE_SIZE];

		initLookupTables();

		mDecipheredRandomCode = UNINITIALIZED;
		mDecipheredUrlSelectorField = UNINITIALIZED;
	}

	/**
		Call this method to decipher an 8-digit encrypted pairing code.

		@param code The 8-digit encrypted pairing code that starts with a 4-digit
			random code, then a 2-digit URL selector (both mutated) and ends with
			a 2-digit checksum.
		@param unMutate Should be true for a code in which the random code and 
			URL selector fields are mutated.
		@return Whether the pairing code was deciphered successfully or not.
	*/	
	public bool decipherPairingCode(int code, bool unMutate)
	{
		int[] digits = new int[TOTAL_DIGITS];

		// Initialize to bogus values until we actually valid and decipher the code.
		mDecipheredRandomCode = UNINITIALIZED;
		mDecipheredUrlSelectorField = UNINITIALIZED;

		// Fields stay UNINITIALIZED (-1) on checksum failure, which GCConnector then reports as an
		// unknown selector.
		if (!verifyChecksum(code)) {
			return false;
		}

		//---- Unscramble unless overridden ----

		// Next, separate the digits
		int tmp2 = code;
		for (int i = 0; i < TOTAL_DIGITS; i++)
		{
			// Fills digits from the least significant end: digits[0..1] are the checksum,
			// digits[2..3] the selector, and digits[4..7] the random code.
			digits[i] = tmp2 - (10*(tmp2/10));
			tmp2 /= 10;
		}	
		
		// Unmutate if desired.
		if (unMutate) {
			// Only the six non-checksum digits, indices 2..7, are unmutated. The checksum digits
			// are left as they are.
			digits = unMutatepairingCode(digits, DIGITS_IN_CHECKSUM, TOTAL_DIGITS - DIGITS_IN_CHECKSUM);
		}

		// Random Code Field in the upper 4 digits.
		int sum_of_4_digits = 0;
		for (int i = 0; i < DIGITS_IN_RC; i++)
		{
			sum_of_4_digits *= 10;
			sum_of_4_digits += digits[(TOTAL_DIGITS-1)-i];
		}

		mDecipheredRandomCode = sum_of_4_digits;
		
		// Finally, set the global deciphered URL selector field.
		
		int sum_of_2_digits = 0;
		for (int i = 0; i < DIGITS_IN_USF; i++)
		{
			sum_of_2_digits *= 10;
			// Reads digits[3] then digits[2]. For example, digits[3]=9 and digits[2]=8 give
			// selector 98.
			sum_of_2_digits += digits[(DIGITS_IN_CHECKSUM+DIGITS_IN_USF-1)-i];
		}
		
		mDecipheredUrlSelectorField = sum_of_2_digits;
		
		return true;
	}

	/* Call this method to get the random number of the last deciphered 
		pairing code. 
		
		@return The 4-digit random number, or UNINITIALIZED if no pairing
			code was deciphered yet or pairing code deciphering failed.
	*/
	public int getDecipheredCode()
	{
		return mDecipheredRandomCode;
	}
	
	/* Call this method to get the URL selector of the last deciphered 
		pairing code. 
		
		@return The 2-digit URL selector, or UNINITIALIZED if no pairing
			code was deciphered yet or pairing code deciphering failed.
	*/

	public int getDecipheredUrlSelector()
	{
		return mDecipheredUrlSelectorField;
	}

	// Pre-calculate lookup tables:
	//	mUnMutateLookupTable[]

	private void initLookupTables()
	{
		// Calculate unMutate-lookups.
		for (int i = 0; i < LOOKUP_NTABLE_SIZE; i++)
		{
			// This builds the inverse of the mutation. Because i maps to (99-i+55) mod 100, every
			// slot 0..99 is filled exactly once.
			int tmp = LOOKUP_NTABLE_SIZE-i-1;
			tmp += 55;
			if (tmp > 99) {
				tmp -= LOOKUP_NTABLE_SIZE;
			}
			
			mUnMutateLookupTable[tmp] = i;
		}
	}

	private int[] unMutatepairingCode(int[] code, int nChecksumNumbers, int nNumbers)
	{
		int[] retval = code;

		// Turn mutation backwards.
		for (int t = 0; t < 23; t++)
		{
			// Iterate from the right-most digit to the left-most digit.
			for (int i = nNumbers+(nChecksumNumbers-1); i >= nChecksumNumbers; i--)
			{
				int nextDigit = i+1;
				// The field wraps around, so the leftmost digit pairs with the first non-checksum
				// digit.
				if (nextDigit >= nChecksumNumbers + nNumbers) {
					nextDigit = nChecksumNumbers;
				}

				int leftDigit = retval[i];
				int rightDigit = retval[nextDigit];
				
				// Lookup the previous number.
				int numberFromLookup = mUnMutateLookupTable[(rightDigit*10) + leftDigit];
				// The tens and ones of the looked-up pair are split back into the two adjacent
				// digits.
				retval[i] = (numberFromLookup - ((numberFromLookup / 10) * 10));
				retval[nextDigit] = numberFromLookup / 10;
			}
		}

		return retval;
	}

	private bool verifyChecksum(int code)
	{
		// Split the code into the upper digits and the checksum.
		int tmp =  (LOOKUP_NTABLE_SIZE * (code / LOOKUP_NTABLE_SIZE));
		int checksumValue = code - tmp;
		
		int tmp2 =  code - checksumValue;
		// The checksum is 98 minus (the code with its last two digits zeroed, mod 97). For
		// example, 12345600 mod 97 = 22, so the checksum must be 76.
		tmp = tmp2 - (97*(tmp2/97));
		
		tmp = 98 - tmp;
		
		// If not equal to the given checksum value, fail.
		if (tmp != checksumValue) {
			return false;
		}
		
		return true;
	}
}
