// Namespaces that only the editor's using lines name; their types are in M4Editor and its sub-namespaces.
namespace LORNEZO.M4Editor { }
namespace M4Editor.Entities { }
namespace Connect.Games.galvovo { }
namespace ConnectGroup { }
