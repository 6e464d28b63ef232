namespace Configuration
{
	public enum ParameterFlags
	{
		None,
		Invalid
	}
}
