// The web service's tests join the service environment the services share and read the sign-in watchdogs.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("WebService.Tests")]
