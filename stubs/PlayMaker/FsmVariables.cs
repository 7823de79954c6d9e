// Stand-in for PlayMaker's FSM variables (HutongGames.PlayMaker; the library is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		bool none;
		public string Name { get; set; }
		public bool UseVariable { get; set; }
		public bool IsNone { get { return none || (UseVariable && string.IsNullOrEmpty(Name)); } set { none = value; } }
		protected NamedVariable() { }
		protected NamedVariable(string name) { Name = name; }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value { get; set; }
		public FsmBool() { }
		public FsmBool(string name) : base(name) { }
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	public class FsmInt : NamedVariable
	{
		public int Value { get; set; }
		public FsmInt() { }
		public FsmInt(string name) : base(name) { }
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	public class FsmFloat : NamedVariable
	{
		public float Value { get; set; }
		public FsmFloat() { }
		public FsmFloat(string name) : base(name) { }
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	public class FsmString : NamedVariable
	{
		public string Value { get; set; }
		public FsmString() { Value = ""; }
		public FsmString(string name) : base(name) { Value = ""; }
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
		public override string ToString() { return Value; }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value { get; set; }
		public FsmVector3() { }
		public FsmVector3(string name) : base(name) { }
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value { get; set; }
		public FsmGameObject() { }
		public FsmGameObject(string name) : base(name) { }
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
		public override string ToString() { return Value == null ? "None" : Value.name; }
	}

	public class FsmObject : NamedVariable
	{
		public Object Value { get; set; }
		public FsmObject() { }
		public FsmObject(string name) : base(name) { }
		public static implicit operator FsmObject(Object value) { return new FsmObject { Value = value }; }
		public override string ToString() { return Value == null ? "None" : Value.name; }
	}

	public class FsmTexture : FsmObject
	{
		public new Texture Value { get { return base.Value as Texture; } set { base.Value = value; } }
		public FsmTexture() { }
		public FsmTexture(string name) : base(name) { }
		public static implicit operator FsmTexture(Texture value) { return new FsmTexture { Value = value }; }
	}

	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption { get; set; }
		public FsmGameObject GameObject { get; set; }
		public FsmOwnerDefault() { GameObject = new FsmGameObject(); }
	}

	public class FsmVariables
	{
		/// <summary>
		/// In this stub the globals start as an empty set made by the static constructor and are
		/// replaced with a new empty set by ResetGlobals; in PlayMaker they come from the
		/// PlayMakerGlobals asset.
		/// </summary>
		public static FsmVariables GlobalVariables { get; private set; }
		static FsmVariables() { ResetGlobals(); }
		public static void ResetGlobals() { GlobalVariables = new FsmVariables(); }

		readonly List<NamedVariable> variables = new List<NamedVariable>();

		public void AddVariable(NamedVariable variable) { variables.Add(variable); }

		T Get<T>(string name) where T : NamedVariable
		{
			foreach (NamedVariable v in variables)
			{
				T t = v as T;
				if (t != null && v.Name == name) return t;
			}
			return null;
		}

		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmString FindFsmString(string name) { return Get<FsmString>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }
		public FsmTexture GetFsmTexture(string name) { return Get<FsmTexture>(name); }
	}
}
