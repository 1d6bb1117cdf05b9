// Namespaces that only using lines name; the editor's types are in M4Editor and its sub-namespaces.
namespace LORNEZO.M4Editor { }
namespace M4Editor.Entities { }
namespace Connect.Games.galvovo { }
namespace ConnectGroup { }
namespace STEP { }
namespace TABLE { }
