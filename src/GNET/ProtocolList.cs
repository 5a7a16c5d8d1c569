/*
 * Finds every Protocol subclass in Protocol's assembly that can be built without arguments,
 * creates one stub of each, registers it by its id and logs when another class already holds that
 * id.
 */
using System;

namespace GNET
{
	/// <summary>
	/// Registers every protocol class of this assembly for decoding, by its id.
	/// </summary>
	public class ProtocolList
	{
		public static void RegisterProtocols()
		{
			Type[] types = typeof(Protocol).Assembly.GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				Type t = types[i];
				// Skips abstract types, types that are not Protocols and types without a public
				// no-argument constructor, which Activator.CreateInstance needs.
				if (t.IsAbstract || !typeof(Protocol).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				Protocol stub = (Protocol)Activator.CreateInstance(t);
				// A failed Register is logged only when the stub held under that id is of a
				// different class; registering the same class twice stays silent.
				if (!Protocol.Register(stub) && Protocol.GetStub(stub.getProtocolType()).GetType() != t)
				{
					BelraVex.UELogMan.LogError("ProtocolList: id " + stub.getProtocolType() + " of " + t.Name + " is already taken by " + Protocol.GetStub(stub.getProtocolType()).GetType().Name);
				}
			}
		}
	}
}
