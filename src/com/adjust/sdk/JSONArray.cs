/*
 * Keeps an ordered list of JSON child nodes and implements the array form of JSONNode over it.
 * Integer reads outside the list return a JSONLazyCreator tied to this array, and out-of-range
 * writes append instead of failing; string keys are ignored, so keyed writes and Add also append.
 * Text output and binary serialization both walk the list in order.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace com.adjust.sdk {
	// / <summary>
	// / Enumerators exposed in JSONArray.
	// / </summary>
public class JSONArray : JSONNode, IEnumerable {
		private List<JSONNode> m_List = new List<JSONNode>();
		// / <summary>
		// / Initializes a new instance of the <see cref="com.adjust.sdk.JSONArray"/> class.
		// / </summary>
		public JSONArray() {}

		public override JSONNode this[int aIndex] 
		{ 
			get 
			{
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex]; 
			}
			set 
			{
				// Any out-of-range index appends: with Count 2, writing this[5] or this[-1] puts
				// the value at index 2.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value; 
			}
		}

		public override JSONNode this[string aKey] 
		{ 
			// A string read always returns a new lazy creator, and a string write appends,
			// discarding the key.
			get { return new JSONLazyCreator(this); }
			set { m_List.Add(value); }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem){ 
			m_List.Add(aItem); 
		}
		
		public override JSONNode Remove(int aIndex) 
		{
			if (aIndex < 0 || aIndex >= m_List.Count) 
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		
		/// <summary>
		/// Returns aNode even if it was not in the list; only its first occurrence is removed.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode) 
		{
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach(JSONNode N in m_List)
				yield return N;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="com.adjust.sdk.JSONArray"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="com.adjust.sdk.JSONArray"/>.</returns>
		public override string ToString()
		{
			string result = "[ ";
			foreach (JSONNode N in m_List)
			{
				// The result starts as "[ " of length 2, so the separator is skipped only before
				// the first child: children a and b give "[ a, b ]", and an empty array gives "[
				// ]".
				if (result.Length > 2)
					result += ", ";
				result += N.ToString();
			}
			result += " ]";
			return result;
		}
		
		public override string ToString(string aPrefix)
		{
			string result = "[ ";
			foreach (JSONNode N in m_List)
			{
				// Length > 3 is first true after one child is written; each child goes on its own
				// line, indented by aPrefix plus three spaces.
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += N.ToString(aPrefix+"   ");
			}
			result += "\n" + aPrefix + "]";
			return result;
		}
		
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			// Writes a leading byte 1, then the child count as an int, then each child's own
			// serialization in list order.
			aWriter.Write((byte)1);
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	} // End of JSONArray
}
