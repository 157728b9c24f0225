using UnityEngine;

/// <summary>
/// Serialize manager.
/// Brings data to the gameObjects
/// </summary>
public class SerializeManager : MonoBehaviour {
	
	//--- usefull methods -------------------------------------
	
	/// <summary>
	/// Serialize the specified targets and source.
	/// </summary>
	/// <param name="targets">Targets.</param>
	/// <param name="source">Source.</param>
	public static void serialize(object[] targets, object source){
		
		// For each target, its GameObject name selects the source member to read. A name of the
		// form "field:member" reads member from source.field instead of from source.
		foreach(object target in targets){
			
			MonoBehaviour mScript = target as MonoBehaviour;
			
			if(mScript != null){
				//--- check if script is marked ---
				if(mScript.gameObject.name.IndexOf(":") != -1){
					
					// Only the first two pieces are used. The name is rewritten to the part after
					// the colon while serializeGUI reads it, then the mark is put back for later
					// calls and other components of the object.
					string markedName = mScript.gameObject.name;
					string[] nameParts = markedName.Split(':');
					
					//--- reset name
					mScript.gameObject.name = nameParts[1];
					
					//--- use other source, a field or a property as serializeGUI reads them
					System.Reflection.FieldInfo fieldInfo = source.GetType().GetFieldInfoFast(nameParts[0]);
					
					serializeGUI(target, fieldInfo != null ? fieldInfo.GetValueFast(source) : source.GetPropertyValueFast(nameParts[0]));
					mScript.gameObject.name = markedName;

				}else{
					//--- use standard source ---
					serializeGUI(target, source);
				}
				
			}//--- end script valid ---
			
		}//--- end foreach ---
		
	}//--- end method ---
	
	
	/// <summary>
	/// Serializes the GUI.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="source">Source.</param>
	public static void serializeGUI(object target, object source){
		
		// Only the exact types UILabel, UIToggle and UITexture are filled, and subclasses do not
		// match. A field named like the GameObject is preferred over a property.
		System.Type sourceType = source.GetType();
		System.Type targetType = target.GetType();
		UnityEngine.MonoBehaviour mTarget = target as UnityEngine.MonoBehaviour;
		
		System.Reflection.FieldInfo fieldInfo = null;
		
		//--- set infos
		string name = mTarget.gameObject.name;
		
		
		//--- labels
		if(targetType == typeof(UILabel)){
			
			UILabel label = target as UILabel;
			fieldInfo = sourceType.GetFieldInfoFast(name);
			
			if(fieldInfo != null){
				
				Debug.Log ("--- serializeGUI: GetField");
				
				//--- get field, cast to string and set ---						
				label.text = fieldInfo.GetValueFast(source).ObjectToString();
				
				Debug.Log("label.text:"+label.text);
				
			}else{
				
				//--- get property, cast to string and set ---						
				label.text = source.GetPropertyValueFast(name).ObjectToString();
				
			}
			
		}
		
		//--- toggles
		if(targetType == typeof(UIToggle)){
			
			UIToggle toggle = target as UIToggle;
			fieldInfo = sourceType.GetFieldInfoFast(name);
			// The field or property must hold a bool, or the cast throws.
			bool toggleValue = false;
			
			if(fieldInfo != null){
				//--- get field, cast to bool and set ---						
				toggleValue = (bool)fieldInfo.GetValueFast(source);
			}else{
				//--- get property, cast to bool and set ---						
				toggleValue = (bool)source.GetPropertyValueFast(name);
			}
			
			toggle.value = toggleValue;
			
		}
		
		//--- textures
		if(targetType == typeof(UITexture)){
			
			UITexture texture = target as UITexture;
			
			Texture2D texValue = null;
			
			fieldInfo = sourceType.GetFieldInfoFast(name);
			
			if(fieldInfo != null){
				//--- get field, cast to texture2D and set ---						
				texValue = fieldInfo.GetValueFast(source) as Texture2D;
			}else{
				//--- get property, cast to texture2D and set ---						
				texValue = source.GetPropertyValueFast(name) as Texture2D;
			}
			
			// A missing value or a value that is not a Texture2D leaves the current texture.
			if(texValue != null){
				// The material is copied, so other widgets sharing the original material keep
				// their texture.
				Material texValueMaterial = new Material(texture.material);
				texValueMaterial.mainTexture = texValue;
				texture.material = texValueMaterial;
			}

		}
		
		
	}
	
	
	/// <summary>
	/// Serialize the specified source from the targets.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="targets">Targets.</param>
	public static void serialize(object source, object[] targets){
		
		// Uses the same name marks as the other overload, which are kept here as well.
		foreach(object target in targets){
			
			MonoBehaviour mScript = target as MonoBehaviour;
			
			if(mScript != null){
				//--- check if script is marked ---
				if(mScript.gameObject.name.IndexOf(":") != -1){
					
					string markedName = mScript.gameObject.name;
					string[] nameParts = markedName.Split(':');
					
					//--- reset name
					mScript.gameObject.name = nameParts[1];
					
					//--- use other source
					System.Reflection.FieldInfo fieldInfo = source.GetType().GetFieldInfoFast(nameParts[0]);
					
					serializeSource(target, fieldInfo != null ? fieldInfo.GetValueFast(source) : source.GetPropertyValueFast(nameParts[0]));
					mScript.gameObject.name = markedName;

				}else{
					//--- use standard source ---
					serializeSource(target, source);
				}
				
			}//--- end script valid ---
			
		}//--- end foreach ---
		
	}
	
	
	/// <summary>
	/// Serializes the source.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="source">Source.</param>
	public static void serializeSource(object target, object source){
	}
	
	
	/// <summary>
	/// Gets the string value of a field.
	/// </summary>
	/// <returns>The string field value.</returns>
	/// <param name="fieldName">Field name.</param>
	/// <param name="source">Source.</param>
	public static string getStringFieldValue(string fieldName, object source){
		
		// Finds public fields only. Returns empty when there is no such field, and null when the
		// field is not a string.
		System.Reflection.FieldInfo fieldInfo = source.GetType().GetField(fieldName);
		
		if(fieldInfo != null){
			return fieldInfo.GetValue(source) as string;
		}
		
		return string.Empty;
	}
	
}
