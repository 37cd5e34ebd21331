// Compiled by every project that uses OleDb names, with a reference to the OleDb stand-in
// (stubs/OleDb) aliased OleDbReplacement: these aliases win over System.Data's own OleDb classes,
// which throw on Mono.
extern alias OleDbReplacement;

global using OleDbCommand = OleDbReplacement::System.Data.OleDb.OleDbCommand;
global using OleDbConnection = OleDbReplacement::System.Data.OleDb.OleDbConnection;
global using OleDbConnectionStringBuilder = OleDbReplacement::System.Data.OleDb.OleDbConnectionStringBuilder;
global using OleDbDataReader = OleDbReplacement::System.Data.OleDb.OleDbDataReader;
global using OleDbParameter = OleDbReplacement::System.Data.OleDb.OleDbParameter;
global using OleDbParameterCollection = OleDbReplacement::System.Data.OleDb.OleDbParameterCollection;
global using OleDbTransaction = OleDbReplacement::System.Data.OleDb.OleDbTransaction;
global using OleDbType = OleDbReplacement::System.Data.OleDb.OleDbType;
