// Placeholder until the engine stand-in lands.
