/*
 * Provides general-purpose extension methods for reflection-based property and field access, JSON,
 * XML and CSV conversion, emptiness tests, API error results and deep copying between objects.
 * Cloning and JSON deserialization both go through AsJson, so its null and default-value settings
 * decide which values survive a copy. CopyPropertiesFrom is the largest member. It walks
 * properties by name, converts scalars, copies nested objects and collections by calling itself,
 * and threads one shared list of visited (name, key, parent) entries through every nested call so
 * that cycles stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using Newtonsoft.Json;
using Galritec.Client.Framework;
using Galritec.Framework;
using Galritec.Model;

namespace Galritec
{
	public static class ObjectExtension
	{
		/// <summary>
		/// Reads only the first matching attribute, searching inherited attributes too, and returns
		/// the selector's result; with no attribute it returns default(TValue), e.g. null or 0.
		/// </summary>
		public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> valueSelector) where TAttribute : Attribute
		{
			var attribute = type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute;

			if (attribute != null) return valueSelector(attribute);

			return default(TValue);
		}

		/// <summary>
		/// The tolerance is inclusive: 1.00 against 1.02 with the default 0.02 returns true, while
		/// 1.00 against 1.03 returns false.
		/// </summary>
		public static bool IsApproximatelyEqual(this decimal value, decimal otherValue, decimal tolerance = 0.02m)
		{
			return Math.Abs(value - otherValue) <= tolerance;
		}

		/// <summary>
		/// Marks the result as failed and builds its message. A caller-supplied text replaces the
		/// default sentence, but the default prefix is still added in front of it.
		/// </summary>
		public static T GetErrorResult<T>(this T source, string text = null) where T : GalritecApiResult
		{
			string prefix = "A comunicação com o Beltaro Reshop está indisponível. \r\n";
			string message = "Não será possível efetuar a operação.";

			// A non-exception result that already has a message keeps only that message, so the
			// prefix and any caller text are discarded.
			if (!source.IsException && !string.IsNullOrEmpty(source.Message))
			{
				prefix = "";
				message = "";
				text = source.Message;
			}

			source.Result = false;
			// The composed text is passed through the connectivity checker, and its return value
			// becomes the stored message.
			source.Message = NetworkConnectivityChecker.CheckInternetAndSetErrorMessage(prefix + (text ?? message));

			return source;
		}

		/// <summary>
		/// Deep copies by a JSON round trip through AsJson. Because nulls and default values are
		/// left out of that JSON, such properties keep whatever the new instance's constructor
		/// sets.
		/// </summary>
		public static T Clone<T>(this T source)
		{
			if (source == null) return default(T);

			// Replace makes collections and objects created by the constructor be overwritten
			// rather than appended to or merged.
			var result = JsonConvert.DeserializeObject<T>(AsJson(source), new JsonSerializerSettings
			{
				ObjectCreationHandling = ObjectCreationHandling.Replace
			});

			return result;
		}

		/// <summary>
		/// Chooses the rule by the lowercased runtime type name. A boxed nullable with a value
		/// reports its underlying type, so an int? holding 0 lands in "int32" and returns true. Any
		/// type not listed returns false.
		/// </summary>
		public static bool IsNullOrEmpty(this object instance)
		{
			if (instance == null) return true;
			bool result = false;

			switch (instance.GetType().Name.ToLower())
			{
				case "string":
					result = string.IsNullOrEmpty((string)instance);
					break;
				case "char":
					// For characters, a single space counts as empty, but other whitespace does
					// not.
					result = ((char?)instance == null || (char?)instance == ' ');
					break;
				case "byte":
					result = ((byte?)instance == null || (byte?)instance == 0);
					break;
				case "int16":
					result = ((Int16?)instance == null || (Int16?)instance == 0);
					break;
				case "int32":
					result = ((Int32?)instance == null || (Int32?)instance == 0);
					break;
				case "int64":
					result = ((Int64?)instance == null || (Int64?)instance == 0);
					break;
				case "sbyte":
					result = ((sbyte?)instance == null || (sbyte?)instance == 0);
					break;
				case "uint16":
					result = ((UInt16?)instance == null || (UInt16?)instance == 0);
					break;
				case "uint32":
					result = ((UInt32?)instance == null || (UInt32?)instance == 0);
					break;
				case "uint64":
					result = ((UInt64?)instance == null || (UInt64?)instance == 0);
					break;
				case "single":
					result = ((Single?)instance == null || (Single?)instance == 0);
					break;
				case "double":
					result = ((Double?)instance == null || (Double?)instance == 0);
					break;
				case "decimal":
					result = ((decimal?)instance == null || (decimal?)instance == 0);
					break;
				case "datetime":
					result = ((DateTime?)instance == null || (DateTime?)instance == default(DateTime));
					break;
				case "guid":
					result = ((Guid?)instance == null || (Guid?)instance == Guid.Empty);
					break;
				case "bool":
					result = ((bool?)instance == null || (bool?)instance == false);
					break;
				case "boolean":
					result = ((bool?)instance == null || (bool?)instance == false);
					break;
			}
			return result;
		}

		/// <summary>
		/// Looks only at public fields. It returns null both when the field does not exist and when
		/// its value is null, so callers cannot tell these cases apart.
		/// </summary>
		public static object GetFieldValue(this object source, string fieldName)
		{
			if (source.GetType().GetFields().FirstOrDefault(it => it.Name == fieldName) == null) return null;

			return source.GetType().GetFields().FirstOrDefault(it => it.Name == fieldName).GetValue(source);
		}

		public static void SetFieldValue(this object source, string fieldName, object value)
		{
			if (source.GetType().GetFields().FirstOrDefault(it => it.Name == fieldName) == null) return;

			source.GetType().GetFields().FirstOrDefault(it => it.Name == fieldName).SetValue(source, value);
		}

		/// <summary>
		/// Looks up a public property by exact name. A missing property yields null instead of
		/// throwing.
		/// </summary>
		public static object GetPropertyValue(this object source, string propertyName)
		{
			if (source.GetType().GetProperty(propertyName) == null) return null;

			return source.GetType().GetProperty(propertyName).GetValue(source, null);
		}

		public static string GetPropertyValueAsString(this object source, string propertyName)
		{
			var targetProperty = GetPropertyValue(source, propertyName);

			if (targetProperty == null)return "";

			return targetProperty.ToString();
		}


		public static void SetPropertyValue(this object source, string propertyName, object value)
		{
			PropertyInfo pi = source.GetType().GetProperty(propertyName);

			if (pi == null) return;

			pi.SetValue(source, value, null);
		}

		/// <summary>
		/// Serializes with the runtime type, not the declared type, so derived members are
		/// included.
		/// </summary>
		public static string AsXml(this object instance)
		{
			using (var memoryStream = new MemoryStream())
			{
				XmlSerializer xmlSerializer = new XmlSerializer(instance.GetType());
				xmlSerializer.Serialize(memoryStream, instance);
				memoryStream.Position = 0;
				byte[] bytes = new byte[memoryStream.Length];
				memoryStream.Read(bytes, 0, (int)memoryStream.Length);
				// The serializer writes UTF-8 and can emit a byte-order mark, which would
				// otherwise survive decoding as a leading U+FEFF character.
				return Encoding.UTF8.GetString(bytes, 0, (int)memoryStream.Length).TrimStart('\uFEFF');
			}
		}

		/// <summary>
		/// Produces compact JSON that leaves out nulls and default values and skips reference loops
		/// instead of throwing. Clone and the generic Clone overload both depend on these settings.
		/// </summary>
		public static string AsJson(this object instance)
		{
			return JsonConvert.SerializeObject(instance, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings
			{
				DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				NullValueHandling = NullValueHandling.Ignore,
				DefaultValueHandling = DefaultValueHandling.Ignore
			});
		}

		/// <summary>
		/// Joins property values with the given separator. Null values become empty strings through
		/// GetPropertyValueAsString.
		/// </summary>
		public static string AsCsv(this object instance, char character, bool includeCharacterOnEnd = false)
		{
			string result = "";

			var fieldsList = instance.GetPropertyValue("FieldsList");

			// A string[] "FieldsList" property sets both the columns and their order. Example:
			// fields {"A","B"} holding 1 and "x" with ';' give "1;x;", which is trimmed to "1;x".
			if(fieldsList != null)
			{
				foreach(var field in (string[])fieldsList)
				{
					result += instance.GetPropertyValueAsString(field) + character.ToString();
				}
			}
			else
			foreach (var property in instance.GetType().GetRuntimeProperties().ToList())
			{
				var attributes = property.GetCustomAttributes(true).Where(it => it.GetType() == typeof(JsonIgnoreAttribute));
				if (attributes == null || attributes.Count() <= 0)
				{

					// Without FieldsList, only properties declared directly on the runtime type
					// are used, skipping inherited ones, IList types and types outside a namespace
					// containing "System".
					if (instance.GetType() == property.DeclaringType)
						if (!typeof(IList).GetTypeInfo().IsAssignableFrom(property.PropertyType) && property.PropertyType.Namespace.Contains("System"))		
							result += instance.GetPropertyValueAsString(property.Name) + character.ToString();
				}
			}

			// Removes exactly one trailing character, the last separator, unless the caller asked
			// to keep it.
			if(!includeCharacterOnEnd && result.Length > 0)return result.Substring(0, result.Length - 1);
			return result;
		}

		/// <summary>
		/// Returns the same Type, so the GetTypeInfo() calls in this class read IsInterface, IsEnum
		/// and similar flags straight from Type.
		/// </summary>
		public static Type GetTypeInfo(this Type type)
		{
			return type;
		}

		/// <summary>
		/// Ignores the instance's contents and uses only its runtime type as the target type. A new
		/// object is returned and the instance is not changed.
		/// </summary>
		public static object FromJson(this object instance, string jsonText)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();

			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;

			return Convert.ChangeType(JsonConvert.DeserializeObject(jsonText, instance.GetType(), settings), instance.GetType());
		}

		public static T Clone<T>(this object instance)
		{
			if (instance == null) return (T)instance;
			// The new T exists only to give FromJson a target type. Its state is discarded, so T
			// needs a public parameterless constructor.
			T result = Activator.CreateInstance<T>();
			result = (T)((object)result).FromJson(instance.AsJson());
			return result;
		}

		/// <summary>
		/// Yields each child element whose local name equals attributeName and whose parent's local
		/// name equals nodeName. It then recurses into the children of every source child that
		/// shares the current element's name.
		/// </summary>
		private static IEnumerable<XElement> GetNode(IEnumerable<XElement> source, 
													 string attributeName, 
													 string nodeName)
		{
			foreach (var e in source.Elements())
			{
				if (e.Name.LocalName == attributeName && e.Parent.Name.LocalName == nodeName)
				{
					yield return e;
				}

				foreach (var item in GetNode(source.Elements(e.Name), attributeName, nodeName))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Compares each item's Equals with the value and counts every match rather than stopping
		/// at the first.
		/// </summary>
		public static bool InList<T>(this T value, List<T> list)
		{
			return list.Count(it => it.Equals(value)) > 0;
		}

		/// <summary>
		/// Uses the default equality comparer over the params array.
		/// </summary>
		public static bool InList<T>(this T value, params T[] list)
		{
			return list.Contains(value);
		}

		/// <summary>
		/// Adds one entry per public property that is not marked SkipPropertyAttribute and whose
		/// value is non-null, using the property name and ToString of the value.
		/// </summary>
		public static NameValueCollection AsNameValueCollection(this object source)
		{
			NameValueCollection nvc = new NameValueCollection();

			foreach (PropertyInfo pi in source.GetType().GetProperties().Where(pi => pi.GetCustomAttributes(typeof(SkipPropertyAttribute), true).Length == 0).ToList())
			{
				if (pi.GetValue(source, null) != null)
				{
					nvc.Add(pi.Name, pi.GetValue(source, null).ToString());
				}
			}

			return nvc;

		}

		/// <summary>
		/// Copies matching properties from source onto instance and returns instance. skipProperty
		/// is the visited list shared across recursion, and parentName and parentId identify the
		/// object that holds the current one.
		/// </summary>
		public static object CopyPropertiesFrom(this object instance, object source, bool copyReferences, List<SkipPropertyOnCopy> skipProperty = null, string parentName = "", object parentId = null, List<string> exceptionList = null)
		{
			object targetInstance = instance;

			if (source == null) return targetInstance;

			object id = source.GetPropertyValue("Id");

			// IsNullOrEmpty maps a missing Id, 0 or Guid.Empty to the key 0.
			object key = id.IsNullOrEmpty() ?
							0 :
							id;

			// Types from a System.Data.Entity namespace are recorded under their base type's name,
			// so a subclass of an entity is logged as that entity.
			string name = source.GetType().Namespace.Contains("System.Data.Entity") ? source.GetType().BaseType.Name : source.GetType().Name;

			try
			{
				// A null list means this is the top-level call. It starts a new visited list that
				// holds the root entry flagged as first object.
				if (skipProperty == null)
				{
					skipProperty = new List<SkipPropertyOnCopy>();
					skipProperty.Add(new SkipPropertyOnCopy(name, key, true));
				}
				else
				{
					if (source.GetPropertyValue("Id") != null)
					{
						// A nested object whose name, key, parent key and parent name are already
						// recorded is returned untouched. This is how reference cycles end.
						if (skipProperty.Count(it => it.Key == key && it.PropertyName == name && it.ParentKey.ToString() == parentId.ToString() && it.ParentPropertyName == parentName) == 0)
							skipProperty.Add(new SkipPropertyOnCopy(name, key, false, parentName, parentId));
						else
							return targetInstance;
					}
				}


				if (targetInstance == null || source == null)
					return targetInstance;

				var propertiesFrom = source.GetType().GetRuntimeProperties().ToLookup(p => p.Name, p => p);

				// Scalar pass. It takes writable target properties that also exist on the source
				// and are neither IList nor interface typed. Properties that carry any attribute
				// are included only when copyReferences is true.
				foreach (var propertyTo in targetInstance.GetType().GetProperties().Where(it => it.CanWrite && propertiesFrom.Contains(it.Name)).Where(it => it.CanWrite && (it.GetCustomAttributes(true).Count() == 0 || copyReferences) && !typeof(IList).GetTypeInfo().IsAssignableFrom(it.PropertyType.GetTypeInfo()) && !targetInstance.GetType().GetProperty(it.Name).PropertyType.GetTypeInfo().IsInterface))
				{
					// Excluded names, null source values and JsonIgnore on the target property or
					// on the value's runtime type all leave the target value unchanged.
					if (exceptionList != null && exceptionList.Contains(propertyTo.Name)) continue;
					if (source.GetPropertyValue(propertyTo.Name) == null) continue;
					if (propertyTo.GetCustomAttributes(true).Count(it => it.GetType() == typeof(JsonIgnoreAttribute)) > 0) continue;
					if (source.GetPropertyValue(propertyTo.Name).GetType().GetCustomAttributes(true).Count(it => it.GetType() == typeof(JsonIgnoreAttribute)) > 0) continue;

					// Enum targets are filled by parsing the source value's text. Example: source
					// int 2 gives "2" and the member with value 2, while source "Active" gives the
					// member named Active.
					if (propertyTo.PropertyType.GetTypeInfo().IsEnum || (Nullable.GetUnderlyingType(propertyTo.PropertyType)?.IsEnum ?? false))
					{
						if (source.GetPropertyValue(propertyTo.Name) != null)
						{
							targetInstance.SetPropertyValue(propertyTo.Name, Enum.Parse(Nullable.GetUnderlyingType(propertyTo.PropertyType) == null ? propertyTo.PropertyType : Nullable.GetUnderlyingType(propertyTo.PropertyType), source.GetPropertyValue(propertyTo.Name).ToString()));
							continue;
						}

					}
					// Compares against the source's declared property type. Identical types skip
					// all conversion.
					if (propertyTo.PropertyType != propertiesFrom[propertyTo.Name].First().PropertyType)
					{
						Type type = propertyTo.PropertyType;

						// A boxed value's runtime type is never Nullable<T>, so fromType is null
						// here. type therefore ends up as the target's underlying type, or the
						// target type itself.
						Type fromType = Nullable.GetUnderlyingType(source.GetPropertyValue(propertyTo.Name).GetType());
						Type toType = Nullable.GetUnderlyingType(propertyTo.PropertyType);

						type = toType ?? fromType ?? type;

						// Simple targets are converted only when the source is an enum or shares a
						// base type with the target. Example: int to long gives 5L because both
						// derive from ValueType. A string "5" into an int matches neither rule, so
						// nothing is copied.
						if (propertyTo.PropertyType.IsPrimitive || propertyTo.PropertyType == typeof(decimal) || propertyTo.PropertyType == typeof(DateTime) || propertyTo.PropertyType == typeof(String) || propertyTo.PropertyType == typeof(decimal?) || propertyTo.PropertyType == typeof(DateTime?) || propertyTo.PropertyType == typeof(int) || propertyTo.PropertyType == typeof(int?) || propertyTo.PropertyType == typeof(Int64) || propertyTo.PropertyType == typeof(Int64?) || propertyTo.PropertyType == typeof(Boolean?) || propertyTo.PropertyType == typeof(Byte?) || propertyTo.PropertyType == typeof(Byte) || source.GetType().GetProperty(propertyTo.Name).PropertyType.IsEnum)
						{
							if (source.GetType().GetProperty(propertyTo.Name).PropertyType.IsEnum
								|| targetInstance.GetType().GetProperty(propertyTo.Name).PropertyType == source.GetType().GetProperty(propertyTo.Name).PropertyType
								|| targetInstance.GetType().GetProperty(propertyTo.Name).PropertyType.BaseType == source.GetType().GetProperty(propertyTo.Name).PropertyType.BaseType)
							{
								targetInstance.SetPropertyValue(propertyTo.Name, source.GetPropertyValue(propertyTo.Name) == null ? null : Convert.ChangeType(source.GetPropertyValue(propertyTo.Name), type));
							}
							else if (fromType == null && toType != null)
							{
								targetInstance.SetPropertyValue(propertyTo.Name, source.GetPropertyValue(propertyTo.Name) == null ? null : Convert.ChangeType(source.GetPropertyValue(propertyTo.Name), type));
							}
						}
						else
						{
							// Non-integer Ids parse to 0.
							int key_foreign;

							int.TryParse(source.GetPropertyValue("Id").ToString(), out key_foreign);

							var last = skipProperty.LastOrDefault();

							if (source.GetPropertyValue(propertyTo.Name) != null)
							{
								// Copies a nested object unless an entry with this source Id and
								// property name is already recorded under the most recent parent.
								// The new instance is then filled by calling this method again,
								// with this object as parent.
								if (skipProperty == null || skipProperty.Count(it => it.Key.ToString() == key_foreign.ToString() && it.PropertyName == propertyTo.Name && it.ParentKey.ToString() == last.Key.ToString() && it.ParentPropertyName == last.ParentPropertyName) == 0)
								{
									object referenceCopy = Activator.CreateInstance(propertyTo.PropertyType);

									referenceCopy.CopyPropertiesFrom(source.GetPropertyValue(propertyTo.Name), copyReferences, skipProperty, name, key);

									targetInstance.SetPropertyValue(propertyTo.Name, referenceCopy);
								}
							}
						}
					}
					else
					{
						// Same-typed values are assigned as they are, so a reference-typed
						// property ends up shared between source and target rather than copied.
						targetInstance.SetPropertyValue(propertyTo.Name, source.GetPropertyValue(propertyTo.Name));
					}

				}

				// Collection pass. It takes writable properties present on the source whose type
				// implements IList or is an interface.
				foreach (var propertyTo in targetInstance.GetType().GetRuntimeProperties().Where(it => it.CanWrite && propertiesFrom.Contains(it.Name) && (typeof(IList).GetTypeInfo().IsAssignableFrom(it.PropertyType.GetTypeInfo()) || targetInstance.GetType().GetRuntimeProperties().Where(p => p.Name == it.Name).FirstOrDefault() != null && targetInstance.GetType().GetRuntimeProperties().Where(p => p.Name == it.Name).FirstOrDefault().PropertyType.IsInterface)))
				{
					if (exceptionList != null && exceptionList.Contains(propertyTo.Name)) continue;
					if (propertyTo.GetCustomAttributes(true).Count(it => it.GetType() == typeof(JsonIgnoreAttribute)) > 0) continue;

					// Interface types are filled with a List of their first generic argument.
					// Example: ICollection<Order> becomes List<Order>.
					object result = Activator.CreateInstance(propertyTo.PropertyType.GetTypeInfo().IsInterface ? typeof(List<>).MakeGenericType(new Type[] { propertyTo.PropertyType.GetGenericArguments()[0] }) : propertyTo.PropertyType);

					var value = source.GetPropertyValue(propertiesFrom[propertyTo.Name].First().Name) as IEnumerable;

					if (value != null)
					{
						var list = new List<object>();

						foreach (var item in value)
						{
							list.Add(item);
						}

						// An empty or null source collection leaves the target property untouched;
						// it is neither replaced nor cleared.
						if (list != null && list.Count() != 0)
						{
							// A concrete target gets its new empty collection first, and items are
							// then added through the target's getter. An interface target receives
							// the filled list after the loop.
							if (propertyTo.CanWrite && !propertyTo.PropertyType.GetTypeInfo().IsInterface) targetInstance.SetPropertyValue(propertyTo.Name, result);

							for (var i = 0; i < list.Count; i++)
							{
								var propertyReferenceTo = propertyTo;
								object targetItem = null;
								object listItem = null;

								if (list[i].GetType().Namespace.Contains("System.Data.Entity"))
								{
									listItem = list[i];
								}
								else
								{
									listItem = list[i];
								}

								// Primitives, decimals and strings are reused as they are. Other
								// items are copied into a new instance of the element type, and
								// when that cannot be created the item is skipped.
								if (listItem.GetType().IsPrimitive || listItem.GetType() == typeof(decimal) || listItem.GetType() == typeof(string))
								{
									targetItem = listItem;
								}
								else
								{
									try
									{
										targetItem = Activator.CreateInstance(propertyReferenceTo.PropertyType.GetGenericArguments()[0]);
									}
									catch { }
								}

								if (targetItem != null)
								{
									// Skips an item when the visited list already pairs this
									// collection's name with the source's Id.
									if (source.GetPropertyValue("Id") != null)
									{
										var propTo = new { Key = source.GetPropertyValue("Id") };
										if (skipProperty != null && skipProperty.Count(it => it.PropertyName == propertyReferenceTo.Name && it.Key == propTo.Key) > 0)
											continue;
									}

									targetItem.CopyPropertiesFrom(list[i], copyReferences, skipProperty, name, key);

									// Takes the first public method named "Add" on the new
									// collection.
									MethodInfo AddMethod = result.GetType().GetMethods().FirstOrDefault(it => it.Name.Equals("Add"));

									if (!propertyReferenceTo.PropertyType.GetTypeInfo().IsInterface)
										AddMethod.Invoke(targetInstance.GetPropertyValue(propertyReferenceTo.Name), new object[] { targetItem });
									else
										AddMethod.Invoke(result, new[] { targetItem });
								}
							}

							if (propertyTo.CanWrite && propertyTo.PropertyType.GetTypeInfo().IsInterface) targetInstance.SetPropertyValue(propertyTo.Name, result);
						}
					}
				}



			}
			catch(Exception ex)
			{
				throw ex;
			}

			// Once the call whose name and key match the first-object entry finishes, which is the
			// root call, the shared visited list is emptied. Setting the parameter to null affects
			// only this local variable.
			if(skipProperty!=null && skipProperty.Count() > 0 && skipProperty.Count(it => it.PropertyName == name && it.Key == key && it.IsFirstObject) == 1)
			{
				skipProperty.Clear();
				skipProperty = null;
			}

			return targetInstance;
		}

	}
}
