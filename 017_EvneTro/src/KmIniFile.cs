// KmIniFile is the ini class 015 holds as veltaren.Km_IniFile (ctor(path), ReadString,
// IniWriteValue over kernel32's profile calls): its source file is compiled into EvneTro as well
// (EvneTro.csproj) and named here under the name 017 uses.
global using KmIniFile = veltaren.Km_IniFile;
