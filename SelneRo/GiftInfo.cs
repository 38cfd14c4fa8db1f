/*
 * Value type for a gift entry holding an id, a count and an attribute type. Equality and the hash
 * depend on id alone, so two entries with the same id but different number or type compare equal.
 */
using UnityEngine;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.IO.Model;

public struct GiftInfo:System.IEquatable<GiftInfo>{
	
	public long id;
	public int number;

	public AttributeType type;
	public override bool Equals(object obj) {
		if(obj == null)
			return false;
		if(!(obj is GiftInfo))
			return false;
		GiftInfo tmp = (GiftInfo)obj;
		if(tmp.id == id)
			return true;
		return false;
		
	}
	public override int GetHashCode ()
	{
		return (int)id;
	}
	
	public override string ToString ()
	{
		return string.Concat("(",id,",",number,")");
	}

	#region IEquatable implementation
	public bool Equals (GiftInfo other)
	{
		if(other.id == id)
			return true;
		return false;
	}
	#endregion
	
}
