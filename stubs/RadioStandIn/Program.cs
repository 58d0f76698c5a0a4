// Console stand-in for the radio: answers pelraRo on one end of a pty pair, logging every command.
// Usage: RadioStandIn <pty path>
new RadioStandIn.Radio().Serve(args[0]);
