using System;
using System.Runtime.Serialization;

/// <summary>
/// Lets the save's formatter build only the type being loaded, so a save that was edited to hold
/// another type is refused before any of it is made.
/// </summary>
public class PlayerPrefsBinder : SerializationBinder {
    private Type loadedType;

    public PlayerPrefsBinder(Type loadedType) {
        this.loadedType = loadedType;
    }

    public override Type BindToType(string assemblyName, string typeName) {
        if (typeName == loadedType.FullName) {
            return loadedType;
        }
        throw new SerializationException("A save of " + loadedType.FullName + " does not hold " + typeName);
    }
}
