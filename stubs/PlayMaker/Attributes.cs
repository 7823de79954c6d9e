// Stand-in for PlayMaker's action attributes (HutongGames.PlayMaker; the library is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Only one category exists in this stub, while PlayMaker's ActionCategory enum has many more.
	/// </summary>
	public enum ActionCategory { QualitySettings }

	public enum UIHint { Variable, Tag, Layer }

	public class ActionCategoryAttribute : Attribute
	{
		public string Category { get; private set; }
		public ActionCategoryAttribute(string category) { Category = category; }
		public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
	}

	public class ActionSectionAttribute : Attribute
	{
		public string Section { get; private set; }
		public ActionSectionAttribute(string section) { Section = section; }
	}

	public class CheckForComponentAttribute : Attribute
	{
		public Type Type { get; private set; }
		public CheckForComponentAttribute(Type type) { Type = type; }
	}

	public class HasFloatSliderAttribute : Attribute
	{
		public float MinValue { get; private set; }
		public float MaxValue { get; private set; }
		public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
	}

	public class ObjectTypeAttribute : Attribute
	{
		public Type ObjectType { get; private set; }
		public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
	}

	public class RequiredFieldAttribute : Attribute { }

	public class TooltipAttribute : Attribute
	{
		public string Text { get; private set; }
		public TooltipAttribute(string text) { Text = text; }
	}

	public class UIHintAttribute : Attribute
	{
		public UIHint Hint { get; private set; }
		public UIHintAttribute(UIHint hint) { Hint = hint; }
	}
}
