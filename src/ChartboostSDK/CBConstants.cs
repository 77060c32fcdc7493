namespace ChartboostSDK {
	/// <summary>
	/// Errors that can occur when a click is handled
	/// </summary>
	public enum CBClickError{
		/// <summary>
		/// Explicit values keep each member's number fixed if members are reordered or added; code
		/// that stores or passes these as integers relies on that.
		/// </summary>
		UriInvalid = 0,
		UriUnrecognized = 1,
		AgeGateFailure = 2,
		Internal = 3
		}

	/// <summary>
	/// Constants for use with providing a user's Level when caching
	/// </summary>
	public enum CBLevelType{
		/// For use with providing the user's highest level reached.  Request is disregarded if levelType is not set to CBLevelTypeSequential
		/// eg. "2" in a level progression of "1-1, 1-2, 2-1, 2-2"
		HIGHEST_LEVEL_REACHED = 1,
		
		/// For use with providing a level that indicates the user's current area.  Request is disregarded if levelType is not set to CBLevelTypeSequential
		/// eg. "2" in a level progression of "1-1, 1-2, 2-1, 2-2"
		CURRENT_AREA = 2,
		
		/// For use with providing the level that indicates the user's level of character development. 
		/// eg. "10" when level progression is of "1, 2, 3 ... 10"
		CHARACTER_LEVEL = 3,
		
		/// For use with any sequential level progression other than those already mentioned above.
		OTHER_SEQUENTIAL = 4,
		
		/// For use with any non-sequential level progression, such as "Red", "Blue", "Green", or if you do not use levels at all. 
		OTHER_NONSEQUENTIAL = 5
		}

	/// <summary>
	/// How ads treat the status bar
	/// </summary>
	public enum CBStatusBarBehavior{
		/// <summary>
		/// Same here: an integer conversion sees these numbers, not the names.
		/// </summary>
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
		}
}
