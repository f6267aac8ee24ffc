// Stand-in for Anti-Cheat Toolkit's ObscuredInt and ObscuredBool (CodeStage.AntiCheat.ObscuredTypes):
// plain value structs that convert to and from int / bool; default is 0 / false.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.value;
		}
	}

	public struct ObscuredBool
	{
		readonly bool value;

		ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.value;
		}
	}
}
