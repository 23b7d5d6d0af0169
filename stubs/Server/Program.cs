// Stand-in of the auth, access and BSOS servers: starts the one process that serves all three.
StandInServer.StandIn.Build(args).Run();
