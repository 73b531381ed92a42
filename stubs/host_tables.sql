-- Stand-in for the host product's dealer and user tables, which the foreign keys of
-- TCPPrintObjectRealm reference. The host owns them; only their keys are needed here.
CREATE TABLE IF NOT EXISTS TDealer (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS TUser (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
