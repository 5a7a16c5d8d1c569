using GNET.Common;

/// <summary>
/// The host's tasks, sent whole on entering and after each change: the tasks taken with their
/// progress, quality and sub targets, how often each task was finished, and the weekly sweeps
/// made. UEGSCmdTask handles it.
/// </summary>
public class UEGSS2CTaskData : UEGSCmd
{
	public class Task
	{
		public uint taskId;
		public int progress;
		public byte finished;
		public uint quality;
		public TaskSubTags subTargets = new TaskSubTags();
	}

	public Task[] tasks;
	public uint[] finishIds;
	public int[] finishCounts;
	public int wipeoutWeekTaskTime;

	public UEGSS2CTaskData()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_TASK_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tasks = new Task[os.unmarshal_int()];
		for (int i = 0; i < tasks.Length; i++)
		{
			tasks[i] = new Task();
			tasks[i].taskId = os.unmarshal_uint();
			tasks[i].progress = os.unmarshal_int();
			tasks[i].finished = os.unmarshal_byte();
			tasks[i].quality = os.unmarshal_uint();
			tasks[i].subTargets.UnMarshal(os);
		}
		finishIds = new uint[os.unmarshal_int()];
		finishCounts = new int[finishIds.Length];
		for (int i = 0; i < finishIds.Length; i++)
		{
			finishIds[i] = os.unmarshal_uint();
			finishCounts[i] = os.unmarshal_int();
		}
		wipeoutWeekTaskTime = os.unmarshal_int();
	}
}
