namespace GNET
{
	/// <summary>
	/// A session state; states are compared by identity (the StateDef instances).
	/// </summary>
	public class State
	{
		private string mName;

		public State(string name)
		{
			mName = name;
		}

		public override string ToString()
		{
			return mName;
		}
	}
}
