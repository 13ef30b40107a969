// Stand-in for Feel's inspector attributes (MoreMountains.Feedbacks; no runtime effect).
using System;

namespace MoreMountains.Feedbacks
{
	[AttributeUsage(AttributeTargets.Class)]
	public class FeedbackPathAttribute : Attribute
	{
		public FeedbackPathAttribute(string path) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class FeedbackHelpAttribute : Attribute
	{
		public FeedbackHelpAttribute(string helpText) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class MMFEnumConditionAttribute : Attribute
	{
		public MMFEnumConditionAttribute(string conditionEnum, params int[] enumValues) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class MMConditionAttribute : Attribute
	{
		public MMConditionAttribute(string conditionBoolean) { }
	}
}

// Only imported by the callers; a namespace must hold a type to be seen from another assembly.
namespace MoreMountains.Tools
{
	internal static class Namespace { }
}
