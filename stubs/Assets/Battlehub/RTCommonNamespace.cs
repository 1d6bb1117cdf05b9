// Replacement of the Battlehub runtime editor written from its callers: a namespace that only using lines name here.
namespace Battlehub.RTCommon { }
