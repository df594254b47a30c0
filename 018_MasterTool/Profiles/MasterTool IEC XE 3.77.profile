# The profile the program starts with (ProductDef.ProfileName). Lines "{plug-in guid} version"
# pin plug-in versions; without such lines every plug-in of the program's folder is taken at its newest version.
