/*
 * Copies data decoded from AMF onto the public fields and properties of an object by reflection,
 * matching each entry key to a member name with exact case. parseAMFCallbackObjects wraps a lone
 * value in an array. parseAMF walks that array, flattening nested arrays and taking each AMFObject
 * either directly or from a DictionaryEntry value. parseAMFObject then walks the key/value entries
 * of one AMFObject. Nested AMFObjects recurse into the object already held by the matching member,
 * and every other value goes to SetValue, which converts it to the member's type; with no target
 * given, the instance itself is filled.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using AMF;


public class NetworkVoBase<T>
{
	#region Parse AMF

	public void parseAMFCallbackObjects(object data, object _t = null)
	{
		object[] _objs = new object[] { data };

		// Only an exact object[] is unwrapped; any other value, an AMFObject included, is parsed
		// as a single item.
		if (data.GetType() == typeof(object[]))
		{
			_objs = (object[])data;
		}
		this.parseAMF(_objs, _t);
	}
	private void parseAMF(object[] _objs, object targetObj = null)
	{
		if (targetObj == null) targetObj = this;

		for(int i = 0; i < _objs.Length; i++) 
		{
			AMFObject aobj;

			if (_objs.GetValue(i).GetType() == typeof(object[]))
			{
				// Nested arrays are parsed onto the same target, so keys repeated in later items
				// overwrite earlier ones.
				this.parseAMF((object[])_objs[i], targetObj);
				continue;
			}
			else if (_objs.GetValue(i).GetType() == typeof(AMFObject))
			{
				aobj = (AMFObject)_objs.GetValue(i);
			}
			else
			{	
				// Any item that is neither an array nor an AMFObject must be a DictionaryEntry, or
				// the cast throws InvalidCastException.
				DictionaryEntry d = (DictionaryEntry)_objs.GetValue(i);
				if(d.Value.GetType() == typeof(AMFObject)) 
				{
					aobj = (AMFObject)(d.Value);
				}
				else 
				{
					// A DictionaryEntry whose value is not an AMFObject ends the whole loop, so
					// the items after it are not parsed.
					return;
				}
			}

			this.parseAMFObject(aobj, targetObj); 
		}
	}
	private void parseAMFObject(AMFObject _objs, object _targetObj = null)
	{
		foreach(DictionaryEntry node in (Hashtable) _objs) 
		{
			// Null entries are skipped, so the member keeps its current value.
			if(node.Value == null)continue;
			
			if(node.Value.GetType() == typeof(AMFObject))
			{
				string testString = node.Key.ToString();
				MemberInfo[] members = _targetObj.GetType().GetMember(testString);
				foreach (MemberInfo m in members) 
				{
					if (m.Name == testString)
					{
						object obj = null;
						if (m.MemberType == MemberTypes.Field)
						{
							FieldInfo fi = _targetObj.GetType().GetField(node.Key.ToString(), BindingFlags.Public | BindingFlags.Instance);
							obj = fi.GetValue(_targetObj);
						} else if (m.MemberType == MemberTypes.Property)
						{
							PropertyInfo pi = _targetObj.GetType().GetProperty(node.Key.ToString(), BindingFlags.Public | BindingFlags.Instance);
							obj = pi.GetValue(_targetObj, null);
						}

						// The first member whose name equals the key wins; a null member is left as it is.
						if (obj != null) this.parseAMFObject((AMFObject)node.Value, obj);
						break;
					}
				}
			}
			else 
			{
				this.SetValue(node.Key.ToString(), node.Value, _targetObj);
			}
		}
	}

	protected void SetValue(string key, object data, object targetObject = null)
	{
		if (targetObject == null) targetObject = this;
		
		MemberInfo[] members = targetObject.GetType().GetMember(key);
		foreach (MemberInfo m in members)
		{
			if (m.Name == key)
			{
				try
				{
					if (m.MemberType == MemberTypes.Field) 
					{
						FieldInfo fi = targetObject.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
						if (fi.FieldType == typeof(float))
						{
							// Each numeric branch unboxes a value that already has the member's
							// exact type and otherwise parses its text, while an empty string
							// leaves the member unchanged. For example, a double 3 for an int
							// field becomes the text "3" and parses to 3, but 2.5 gives "2.5",
							// which int.Parse rejects.
							if (data.GetType() == typeof(float))
							{
								fi.SetValue(targetObject, (float)data);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								// Invariant culture makes "1.5" parse the same under every locale;
								// the int and long parses use the current culture.
								fi.SetValue(targetObject, float.Parse(data.ToString(), CultureInfo.InvariantCulture));
							}
						}
						else if (fi.FieldType == typeof(int))
						{
							if (data.GetType() == typeof(int))
							{
								fi.SetValue(targetObject, (int)data);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								fi.SetValue(targetObject, int.Parse(data.ToString()));
							}
						}
						else if (fi.FieldType == typeof(string))
						{
							fi.SetValue(targetObject, data.ToString());
						}
						else if (fi.FieldType == typeof(long))
						{
							if (data.GetType() == typeof(long))
							{
								fi.SetValue(targetObject, (long)data);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								fi.SetValue(targetObject, long.Parse(data.ToString()));
							}
						}
						else if (fi.FieldType == typeof(double))
						{
							if (data.GetType() == typeof(double))
							{
								fi.SetValue(targetObject, (double)data);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								fi.SetValue(targetObject, double.Parse(data.ToString(), CultureInfo.InvariantCulture));
							}
						}
						else if (fi.FieldType == typeof(AMFObject))
						{
							// The nested entries are written onto targetObject itself, not into
							// the field.
							this.parseAMFObject((AMFObject)data, targetObject);
						}
						else
						{
							// object type
							object obj = fi.GetValue(targetObject);

							// A null field of a non-array type is left untouched.
							if (obj != null || fi.FieldType.IsArray)
							{
								if (obj != null && obj.GetType().IsArray == false)
								{
									// A non-array object already in the field is filled in place,
									// and data must be an object[].
									this.parseAMF((object[])data, obj);
								}
								else
								{
									Array arr = (Array)(object[])data;
									
									// Array instance
									Array dataArr = Array.CreateInstance(fi.FieldType.GetElementType(), arr.Length);

									int copyCount = 0;
									foreach(object o in (object[])data)
									{
										// The element type needs a public parameterless
										// constructor, because a new element is created for every
										// object entry.
										object newObject = o.GetType() == typeof(AMFObject) ? Activator.CreateInstance(fi.FieldType.GetElementType()) : o;
										
										if(o.GetType() == typeof(AMFObject))
										{
											this.parseAMFObject((AMFObject)o, newObject);
										}
										else
										{
											newObject = o;
										}
										
										// Elements that are not AMFObjects are stored as they are,
										// so their type must fit the element type or
										// Array.SetValue throws.
										dataArr.SetValue(newObject, copyCount++);

									}
									
									fi.SetValue(targetObject, dataArr);
								}
							}
						}
					}
					else if (m.MemberType == MemberTypes.Property)
					{
						PropertyInfo pi = targetObject.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
						
						if (pi.PropertyType == typeof(float))
						{
							if (data.GetType() == typeof(float))
							{
								pi.SetValue(targetObject, (float)data, null);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								pi.SetValue(targetObject, float.Parse(data.ToString(), CultureInfo.InvariantCulture), null);
							}
						}
						else if (pi.PropertyType == typeof(int))
						{
							if (data.GetType() == typeof(int))
							{
								pi.SetValue(targetObject, (int)data, null);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								pi.SetValue(targetObject, int.Parse(data.ToString()), null);
							}
						}
						else if (pi.PropertyType == typeof(string))
						{
							pi.SetValue(targetObject, data.ToString(), null);
						}
						else if (pi.PropertyType == typeof(long))
						{
							if (data.GetType() == typeof(long))
							{
								pi.SetValue(targetObject, (long)data, null);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								pi.SetValue(targetObject, long.Parse(data.ToString()), null);
							}
						}
						else if (pi.PropertyType == typeof(double))
						{
							if (data.GetType() == typeof(double))
							{
								pi.SetValue(targetObject, (double)data, null);
							}
							else if (!string.IsNullOrEmpty(data.ToString()))
							{
								pi.SetValue(targetObject, double.Parse(data.ToString(), CultureInfo.InvariantCulture), null);
							}
						}
						else if (pi.PropertyType == typeof(AMFObject))
						{
							this.parseAMFObject((AMFObject)data, targetObject);
						}
						else
						{
							// Unlike fields, a property of any other type is always replaced by a
							// new instance from its public parameterless constructor, discarding
							// its old value, and then filled from data as an object[].
							pi.SetValue(targetObject, Activator.CreateInstance(pi.PropertyType), null);

							object obj = pi.GetValue(targetObject, null);
							this.parseAMF((object[])data, obj);
						}
					}
					
					// Only the first member with a matching name is set.
					break;
				}
				catch(Exception e)
				{
					// The error is logged with key and value and then rethrown, so one bad value
					// stops the whole parse.
					CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "Exception: Key = " + m.Name + " / Value = " + data.ToString() + " / Message = " + e.Message);

					throw e;
				}
			}
		}
	}

	#endregion
}
