// Namespaces that only the converters' using lines name; their types are in M1M3_ToM4 and the global namespace.
namespace M1M3_Protocol { }
namespace MIMENO_M1M3_WebTool { }
namespace M4_Engine_ForProduct { }
namespace M1M3_ToM4.ModuleChooseGroup { }
