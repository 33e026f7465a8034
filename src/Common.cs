// ActiveXServer.cs imports these namespaces; nothing in them is called.
namespace ActiveXClient.Common { }
namespace ActiveXClient.Common.Security { }
