// Stand-in for the Parse SDK (namespace Parse): PushBehaviorScriptForIOS only imports the namespace.
namespace Parse
{
	public class ParseObject
	{
	}
}
