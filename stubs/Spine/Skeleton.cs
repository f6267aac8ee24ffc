// Stand-in for the Spine runtime's Skeleton and Slot (namespace Spine): keeps the skin name, the flip
// and the slots with their colours. There is no skeleton data: a slot is made the first time it is looked up.
using System.Collections.Generic;

namespace Spine
{
	public class Slot
	{
		public readonly string name;
		public float r = 1, g = 1, b = 1, a = 1;

		public Slot(string name)
		{
			this.name = name;
		}
	}

	public class Skeleton
	{
		public string skinName;
		public bool FlipX;
		public readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public void SetSkin(string skinName)
		{
			this.skinName = skinName;
		}

		public void SetSlotsToSetupPose()
		{
			foreach (Slot s in slots.Values)
				s.r = s.g = s.b = s.a = 1;
		}

		// No bones: the setup pose is the slots' one.
		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}

		public Slot FindSlot(string slotName)
		{
			Slot s;
			if (!slots.TryGetValue(slotName, out s))
				slots[slotName] = s = new Slot(slotName);
			return s;
		}
	}
}
