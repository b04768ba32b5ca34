/*
 * A serializable base record that adds no behavior. It passes through three protected constructors
 * of its library base: by data name, by the three-part identity with a primary key value, and for
 * deserialization.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using VCLib;
using VCLib.Expressions;
using VCLib.Entities;

#endregion

namespace Persistence
{
	[Serializable]
	public class RecordBase : f0b99f29b31b45a0b80f4bd2b360d37d.__naa1762d83cfe88928100f086
	{
		protected RecordBase(string DataName) : base(DataName)
		{}
		protected RecordBase(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue)
								: base(od, apartment, pkValue)
		{}
		protected RecordBase(SerializationInfo info, StreamingContext context) : base (info, context) {}	

	}
}
