/// <summary>
/// An int kept in the save; converts to and from int.
/// </summary>
public struct pint
{
	private int value;

	public int GetValue()
	{
		return value;
	}

	public static implicit operator int(pint p)
	{
		return p.value;
	}

	public static explicit operator pint(int i)
	{
		pint p;
		p.value = i;
		return p;
	}
}
