// Replacement of the outside libraries that only `using` lines name (NodeCanvas, FrostweepGames' microphone): empty namespaces.
namespace NodeCanvas.Framework { }
namespace FrostweepGames.MicrophonePro { }
