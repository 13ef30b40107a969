// Namespaces that files import though nothing is taken from them.
namespace UICommon { }
namespace UsingMyUI.Scripts.Data { }
