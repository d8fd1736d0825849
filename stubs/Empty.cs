// Stand-ins for two libraries that src/ names in a using line but never calls into.
namespace Soltador.ButtonFlip { }
namespace SimpleJSON { }
