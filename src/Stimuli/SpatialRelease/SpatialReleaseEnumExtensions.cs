/*
 * Maps the spatial-release enums (Callsign, SelectionColor, SelectionNumber, Talker,
 * TalkerLanguage) to display text, log labels, two-digit filename codes and talker asset names,
 * and draws random values from them. In each enum the MAX member is a "none" sentinel. String
 * conversions return "None" or an empty string for it, random draws use it as the exclusive upper
 * bound and as the "nothing excluded" default, and empty-list picks return it. Values outside the
 * listed cases are reported through UnityEngine.Debug.LogError and give an empty string instead of
 * throwing. The library joins the filename codes made here to find a recording on disk.
 */
using System;
using System.Collections.Generic;

namespace Stimuli.SpatialRelease
{
	public static class SpatialReleaseEnumExtensions
	{
		/// <summary>
		/// Spanish has its own word for every callsign. English and any other language, Greek
		/// included, get the English names, and MAX gives "None" in either case.
		/// </summary>
		public static string ToCleanString( this Callsign callsign, TalkerLanguage language = TalkerLanguage.English )
		{
			switch( callsign )
			{
				case Callsign.Charlie:
					return language == TalkerLanguage.Spanish ? "Carlos" : "Charlie";
				case Callsign.Ringo:
					return language == TalkerLanguage.Spanish ? "Bravo" : "Ringo";
				case Callsign.Laker:
					return language == TalkerLanguage.Spanish ? "Delta" : "Laker";
				case Callsign.Hopper:
					return language == TalkerLanguage.Spanish ? "Lima" : "Hopper";
				case Callsign.Arrow:
					return language == TalkerLanguage.Spanish ? "Flecha" : "Arrow";
				case Callsign.Tiger:
					return language == TalkerLanguage.Spanish ? "Tigre" : "Tiger";
				case Callsign.Eagle:
					return language == TalkerLanguage.Spanish ? "Sierra" : "Eagle";
				case Callsign.Baron:
					return language == TalkerLanguage.Spanish ? "Tango" : "Baron";
				case Callsign.MAX:
					return language == TalkerLanguage.Spanish ? "None" : "None";
			}

			// Reached only for values no case matches, such as an integer cast outside the enum;
			// the error is logged and an empty string is returned rather than an exception.
			UnityEngine.Debug.LogError( $"Unexpected {nameof( Callsign )}: {callsign}" );
			return string.Empty;
		}

		/// <summary>
		/// Returns the callsign's position as a two-digit code, e.g. Laker gives "02", and MAX
		/// gives an empty string. The library joins it with the color and number codes, so Ringo,
		/// Color2 and _3 make "010202".
		/// </summary>
		public static string ToFilename( this Callsign callsign )
		{
			switch( callsign )
			{
				case Callsign.Charlie:
					return "00";
				case Callsign.Ringo:
					return "01";
				case Callsign.Laker:
					return "02";
				case Callsign.Hopper:
					return "03";
				case Callsign.Arrow:
					return "04";
				case Callsign.Tiger:
					return "05";
				case Callsign.Eagle:
					return "06";
				case Callsign.Baron:
					return "07";
				case Callsign.MAX:
					return string.Empty;
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( Callsign )}: {callsign}" );
			return "";
		}

		/// <summary>
		/// Draws a uniform integer in [0, maxValue) that avoids exclude1 and exclude2; an exclusion
		/// equal to maxValue means no exclusion. It shrinks the range by one for each real
		/// exclusion, draws, then steps the draw past each excluded value in ascending order.
		/// </summary>
		private static int GenerateNewValue( Random random, int exclude1, int exclude2, int maxValue )
		{
			//Sort
			if( exclude2 < exclude1 )
			{
				// Swapping puts the exclusions in ascending order, which the step-up checks at the
				// end rely on.
				var temp = exclude1;
				exclude1 = exclude2;
				exclude2 = temp;
			}
			else if( exclude2 != maxValue && exclude1 == exclude2 )
			{
				// Equal exclusions are collapsed so the value shrinks the range only once: 3 and 3
				// with maxValue 8 become 3 and 8, giving a draw over seven values instead of six.
				exclude2 = maxValue;
			}
			//Remove end
			if( exclude2 < maxValue ) { maxValue--; }
			// This test uses the bound already reduced by the check above it. With exclusions 2
			// and 5 and maxValue 8, the bound drops to 7 and then to 6, so the raw draw is 0 to 5.
			if( exclude1 < maxValue ) { maxValue--; }
			//Classic
			var original = random.Next( 0, maxValue );
			// Stepping the draw upward past each exclusion in turn maps it onto the values that
			// remain. With exclusions 2 and 5, a draw of 2 becomes 3, and a draw of 4 becomes 5
			// and then 6, so the results are {0,1,3,4,6,7}.
			if( exclude1 <= original ) { original++; }
			if( exclude2 <= original ) { original++; }
			return original;
		}

		/// <summary>
		/// Returns a random callsign below MAX other than the given exclusions; leaving both at MAX
		/// draws from every callsign.
		/// </summary>
		public static Callsign NewRandomValue( this Callsign callsign, Random random, Callsign exclude1 = Callsign.MAX, Callsign exclude2 = Callsign.MAX ) => (Callsign)GenerateNewValue( random, (int)exclude1, (int)exclude2, (int)Callsign.MAX );

		public static int ToInt( this Callsign callsign ) => (int)callsign;

		/// <summary>
		/// Log label for a color. Color0 is logged as "Black" for Greek and "Blue" for any other
		/// language, and the other colors use one English word for every language.
		/// </summary>
		public static string ToLogString( this SelectionColor color, TalkerLanguage language )
		{
			switch( color )
			{
				case SelectionColor.Color0:
					return language == TalkerLanguage.Greek ? "Black" : "Blue";
				case SelectionColor.Color1:
					return "Red";
				case SelectionColor.Color2:
					return "White";
				case SelectionColor.Color3:
					return "Green";
				case SelectionColor.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionColor )}: {color}" );
			return "";
		}

		/// <summary>
		/// Language-independent label; Color0 carries both its English and its Greek meaning in one
		/// string.
		/// </summary>
		public static string ToCleanString( this SelectionColor color )
		{
			switch( color )
			{
				case SelectionColor.Color0:
					return "Blue (GR: Black)";
				case SelectionColor.Color1:
					return "Red";
				case SelectionColor.Color2:
					return "White";
				case SelectionColor.Color3:
					return "Green";
				case SelectionColor.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionColor )}: {color}" );
			return "";
		}

		/// <summary>
		/// Returns the color word in the talker's language. An unlisted language logs an error but
		/// still gets the English word, while an unknown color gets an empty string.
		/// </summary>
		public static string ToLocalizedString( this SelectionColor color, TalkerLanguage language )
		{
			switch( color )
			{
				case SelectionColor.Color0:
					switch( language )
					{
						case TalkerLanguage.English:
							return "Blue";
						case TalkerLanguage.Spanish:
							return "Azul";
						case TalkerLanguage.Greek:
							return "Μαύρο"; // Mavro-- Black
						default:
							UnityEngine.Debug.LogError( $"Unexpected {nameof( TalkerLanguage )}: {language}" );
							return "Blue";
					}
				case SelectionColor.Color1:
					switch( language )
					{
						case TalkerLanguage.English:
							return "Red";
						case TalkerLanguage.Spanish:
							return "Rojo";
						case TalkerLanguage.Greek:
							return "Κόκκινο"; // Kokkino
						default:
							UnityEngine.Debug.LogError( $"Unexpected {nameof( TalkerLanguage )}: {language}" );
							return "Red";
					}
				case SelectionColor.Color2:
					switch( language )
					{
						case TalkerLanguage.English:
							return "White";
						case TalkerLanguage.Spanish:
							return "Blanco";
						case TalkerLanguage.Greek:
							return "Άσπρο"; // Aspro
						default:
							UnityEngine.Debug.LogError( $"Unexpected {nameof( TalkerLanguage )}: {language}" );
							return "White";
					}
				case SelectionColor.Color3:
					switch( language )
					{
						case TalkerLanguage.English:
							return "Green";
						case TalkerLanguage.Spanish:
							return "Verde";
						case TalkerLanguage.Greek:
							return "Πράσινο"; // Prasino
						default:
							UnityEngine.Debug.LogError( $"Unexpected {nameof( TalkerLanguage )}: {language}" );
							return "Green";
					}
				case SelectionColor.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionColor )}: {color}" );
			return "";
		}

		/// <summary>
		/// Two-digit code from "00" to "03" that forms the middle part of a recording filename; MAX
		/// gives an empty string.
		/// </summary>
		public static string ToFilename( this SelectionColor color )
		{
			switch( color )
			{
				case SelectionColor.Color0:
					return "00";
				case SelectionColor.Color1:
					return "01";
				case SelectionColor.Color2:
					return "02";
				case SelectionColor.Color3:
					return "03";
				case SelectionColor.MAX:
					return string.Empty;
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionColor )}: {color}" );
			return "";
		}

		public static int ToInt( this SelectionColor color ) => (int)color;

		public static SelectionColor NewRandomValue( this SelectionColor color, Random random, SelectionColor exclude1 = SelectionColor.MAX, SelectionColor exclude2 = SelectionColor.MAX ) => (SelectionColor)GenerateNewValue( random, (int)exclude1, (int)exclude2, (int)SelectionColor.MAX );

		public static string ToCleanString( this SelectionNumber number )
		{
			switch( number )
			{
				case SelectionNumber._1:
					return "One";
				case SelectionNumber._2:
					return "Two";
				case SelectionNumber._3:
					return "Three";
				case SelectionNumber._4:
					return "Four";
				case SelectionNumber._5:
					return "Five";
				case SelectionNumber._6:
					return "Six";
				case SelectionNumber._7:
					return "Seven";
				case SelectionNumber._8:
					return "Eight";
				case SelectionNumber.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionNumber )}: {number}" );
			return "";
		}
		/// <summary>
		/// Each code is one below the spoken number, so _1 gives "00" and _8 gives "07"; this is
		/// the last part of a recording filename.
		/// </summary>
		public static string ToFilename( this SelectionNumber number )
		{
			switch( number )
			{
				case SelectionNumber._1:
					return "00";
				case SelectionNumber._2:
					return "01";
				case SelectionNumber._3:
					return "02";
				case SelectionNumber._4:
					return "03";
				case SelectionNumber._5:
					return "04";
				case SelectionNumber._6:
					return "05";
				case SelectionNumber._7:
					return "06";
				case SelectionNumber._8:
					return "07";
				case SelectionNumber.MAX:
					return string.Empty;
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( SelectionNumber )}: {number}" );
			return "";
		}

		/// <summary>
		/// Unlike the other ToInt overloads, this adds one to the underlying value, so the result
		/// equals the spoken number when _1 has the value zero.
		/// </summary>
		public static int ToInt( this SelectionNumber number ) => 1 + (int)number;

		public static SelectionNumber NewRandomValue( this SelectionNumber number, Random random, SelectionNumber exclude1 = SelectionNumber.MAX, SelectionNumber exclude2 = SelectionNumber.MAX ) => (SelectionNumber)GenerateNewValue( random, (int)exclude1, (int)exclude2, (int)SelectionNumber.MAX );

		/// <summary>
		/// Readable label with the talker index and the voice's sex; MAX gives "None".
		/// </summary>
		public static string ToCleanString( this Talker talker )
		{
			switch( talker )
			{
				case Talker._0:
					return "Talker 0 (Male)";
				case Talker._1:
					return "Talker 1 (Male)";
				case Talker._2:
					return "Talker 2 (Male)";
				case Talker._3:
					return "Talker 3 (Male)";
				case Talker._4:
					return "Talker 4 (Female)";
				case Talker._5:
					return "Talker 5 (Female)";
				case Talker._6:
					return "Talker 6 (Female)";
				case Talker._7:
					return "Talker 7 (Female)";
				case Talker.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( Talker )}: {talker}" );
			return "";
		}

		/// <summary>
		/// Builds "Talker" followed by the language code and the index. Talker._3 gives "TalkerSP3"
		/// in Spanish and "Talker3" in English, because the English code is empty. The library uses
		/// this name for the archive file and for migration.
		/// </summary>
		public static string ToAssetName( this Talker talker, TalkerLanguage language )
		{
			var languageCode = language.ToLanguageCode();

			switch( talker )
			{
				case Talker._0:
					return "Talker" + languageCode + "0";
				case Talker._1:
					return "Talker" + languageCode + "1";
				case Talker._2:
					return "Talker" + languageCode + "2";
				case Talker._3:
					return "Talker" + languageCode + "3";
				case Talker._4:
					return "Talker" + languageCode + "4";
				case Talker._5:
					return "Talker" + languageCode + "5";
				case Talker._6:
					return "Talker" + languageCode + "6";
				case Talker._7:
					return "Talker" + languageCode + "7";
				case Talker.MAX:
					return "None";
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( Talker )}: {talker}" );
			return "";
		}

		/// <summary>
		/// Two-digit talker index for logs; MAX gives an empty string.
		/// </summary>
		public static string ToLogName( this Talker talker )
		{
			switch( talker )
			{
				case Talker._0:
					return "00";
				case Talker._1:
					return "01";
				case Talker._2:
					return "02";
				case Talker._3:
					return "03";
				case Talker._4:
					return "04";
				case Talker._5:
					return "05";
				case Talker._6:
					return "06";
				case Talker._7:
					return "07";
				case Talker.MAX:
					return string.Empty;
			}

			UnityEngine.Debug.LogError( $"Unexpected {nameof( Talker )}: {talker}" );
			return "";
		}

		/// <summary>
		/// English maps to an empty code, so English asset names carry no language part; unknown
		/// languages log an error and also give an empty string.
		/// </summary>
		public static string ToLanguageCode( this TalkerLanguage language )
		{
			switch( language )
			{
				case TalkerLanguage.English:
					return string.Empty;
				case TalkerLanguage.Spanish:
					return "SP";
				case TalkerLanguage.Greek:
					return "GR";
			}

			UnityEngine.Debug.LogError( $"Unexpected Language: {language}" );
			return string.Empty;
		}

		public static string ToDisplayName( this TalkerLanguage language )
		{
			switch( language )
			{
				case TalkerLanguage.English:
					return "English";
				case TalkerLanguage.Spanish:
					return "Spanish";
				case TalkerLanguage.Greek:
					return "Greek";
			}

			UnityEngine.Debug.LogError( $"Unexpected Language: {language}" );
			return string.Empty;
		}

		public static int ToInt( this Talker talker ) => (int)talker;

		/// <summary>
		/// Random talker below MAX that avoids up to two given talkers, drawn by the same exclusion
		/// method as the other enums.
		/// </summary>
		public static Talker NewRandomValue( this Talker number, Random random, Talker exclude1 = Talker.MAX, Talker exclude2 = Talker.MAX ) => (Talker)GenerateNewValue( random, (int)exclude1, (int)exclude2, (int)Talker.MAX );

		/// <summary>
		/// An empty list gives the MAX sentinel instead of throwing. Otherwise Next's exclusive
		/// upper bound keeps the index within 0 to Count-1, so each list entry is equally likely
		/// and a value listed twice is twice as likely.
		/// </summary>
		public static Talker GetRandomElement( this List<Talker> list, Random randomizer )
		{
			if( list.Count == 0 )
			{ return Talker.MAX; }

			var index = randomizer.Next( 0, list.Count );
			return list[ index ];
		}

		/// <summary>
		/// Same empty-list and index rules as the Talker overload.
		/// </summary>
		public static Callsign GetRandomElement( this List<Callsign> list, Random randomizer )
		{
			if( list.Count == 0 )
			{ return Callsign.MAX; }

			var index = randomizer.Next( 0, list.Count );
			return list[ index ];
		}

		public static SelectionNumber GetRandomElement( this List<SelectionNumber> list, Random randomizer )
		{
			if( list.Count == 0 )
			{ return SelectionNumber.MAX; }

			var index = randomizer.Next( 0, list.Count );
			return list[ index ];
		}

		public static SelectionColor GetRandomElement( this List<SelectionColor> list, Random randomizer )
		{
			if( list.Count == 0 )
			{ return SelectionColor.MAX; }

			var index = randomizer.Next( 0, list.Count );
			return list[ index ];
		}
	}
}
