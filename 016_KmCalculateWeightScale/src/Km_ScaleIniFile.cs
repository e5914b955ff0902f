// Km_ScaleIniFile is the ini class 015 holds as veltaren.Km_IniFile (ctor(path), ReadInt,
// ReadString, WriteInt, WriteString over kernel32's profile calls): 016 references 015 and uses it
// under the name 016 uses.
global using Km_ScaleIniFile = veltaren.Km_IniFile;
