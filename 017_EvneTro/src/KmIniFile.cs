// KmIniFile is the ini class 015 holds as veltaren.Km_IniFile (ctor(path), ReadString,
// IniWriteValue over kernel32's profile calls): EvneTro references 015 and uses it under the name
// 017 uses.
global using KmIniFile = veltaren.Km_IniFile;
