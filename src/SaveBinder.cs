using System;
using System.Runtime.Serialization;

/// <summary>
/// Lets a BinaryFormatter read only the types a save file holds; any other type in the file stops the read
/// with a SerializationException before an object of it is made.
/// </summary>
public class SaveBinder : SerializationBinder
{
    readonly Type[] types;

    public SaveBinder(params Type[] types)
    {
        this.types = types;
    }

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName, false);
        if (type == null || Array.IndexOf(types, type) < 0)
        {
            throw new SerializationException("The save file holds a type it may not: " + typeName);
        }
        return type;
    }
}
