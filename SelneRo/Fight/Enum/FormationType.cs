/*
 * Stored as a byte; Default is 0, the rest 1 to 8.
 */
namespace SelneRo.Fight.Enum
{
	public enum FormationType : byte
	{
		Default = 0,
		
		One = 1,
		
		Two = 2,
		
		Three = 3,
		
		Four = 4,
		
		Five = 5,
		
		Six = 6,
		
		Seven = 7,
		
		Eight = 8,
	}
}
