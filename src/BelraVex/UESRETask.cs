/*
 * Region event of task type that adds no data of its own to the base event.
 */
using UnityEngine;

namespace BelraVex
{
	public class UESRETask : UEScnRegionEvent
	{
        public UESRETask()
            : base(REGION_EVENT_TYPE.EVENT_TASK)
		{
		}
	}
}
