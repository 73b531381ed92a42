-- Stand-in for the host product's ColorTunerWeb database: the tables that the workflow export
-- reads, and a small sample workflow (type 1).
DROP TABLE IF EXISTS TWorkflowType, TWorkflowNode, TWorkflowPath, TParameterType, TParameterName, TJobStatusCmd, TPrinter, TApplication, TApplParameter;
CREATE TABLE TWorkflowType (ID INT AUTO_INCREMENT PRIMARY KEY, InternalName VARCHAR(80), Name VARCHAR(80), Description TEXT,
    WorkflowClass VARCHAR(80), TaskRequireHost VARCHAR(80), Options INT, JobTrackingDSN VARCHAR(255), WorkflowStartNodeID INT,
    Delete_Success_AfterSeconds INT, Delete_Error_AfterSeconds INT, MaxTasksTotalCount INT, MaxTasksPerJobCount INT, MaxServerHog INT);
CREATE TABLE TWorkflowNode (ID INT AUTO_INCREMENT PRIMARY KEY, WorkflowTypeID INT, InternalName VARCHAR(80), Name VARCHAR(80), PrinterID INT,
    Description TEXT, Options INT, ReqFileDownloadPriv INT, HotfolderSpec VARCHAR(255), InputFolder VARCHAR(255), TempFolder VARCHAR(255),
    FileStabilitySeconds INT, FilenameIgnoreRegex VARCHAR(255), FilenameIncludeRegex VARCHAR(255), FilenameExcludeRegex VARCHAR(255),
    LinkValidateMilliSeconds INT, TaskRequireHost VARCHAR(80), JobTrackingDSN VARCHAR(255), JobPlanCondition INT, JobVersionOption INT,
    ApplicationID INT, TimeIssuedApplicationID INT, UserIssuedApplicationID INT, TimerIntervalSeconds INT, UserTriggerMenuText VARCHAR(80),
    MaxTasksTotalCount INT);
CREATE TABLE TWorkflowPath (ID INT AUTO_INCREMENT PRIMARY KEY, WorkflowNodeID INT, NextWorkflowNodeID INT, PathUsage VARCHAR(40),
    LoadWorkflowNodeID INT, LinkWorkflowNodeID INT, FileNameRegex VARCHAR(255), FileOutputFolder VARCHAR(255), FileOutputName VARCHAR(255),
    LoadBalanceFolder VARCHAR(255), LinkOutputFolder VARCHAR(255), Options INT, Description TEXT);
CREATE TABLE TParameterType (ID INT, AttributeType INT, Value VARCHAR(255), Description TEXT, EmbeddedScalarType INT,
    EmbeddedBrowseInfo TEXT);
CREATE TABLE TParameterName (ID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(255), Kind INT, TParameterType_ID INT, Options INT,
    DefaultValue TEXT, Description TEXT, AccessModeRead INT, AccessModeWrite INT, OrderOfPresentation DOUBLE,
    AllowModCondition VARCHAR(255), HelpText TEXT);
CREATE TABLE TJobStatusCmd (ID INT AUTO_INCREMENT PRIMARY KEY, WorkflowNodeID INT, ProgramName VARCHAR(80), ProgramStep INT, Operation INT,
    Options INT, TriggerOnObjectKind INT, ApplyToObjectKind INT, Name VARCHAR(80), Value TEXT, Message TEXT, ExtraSQL TEXT, Comment TEXT);
CREATE TABLE TPrinter (ID INT AUTO_INCREMENT PRIMARY KEY, Manufacturer VARCHAR(80), Model VARCHAR(80), DeviceKind INT,
    DeviceName VARCHAR(80), DisplayName VARCHAR(80), Capabilities INT);
CREATE TABLE TApplication (ID INT AUTO_INCREMENT PRIMARY KEY, ActionType INT, ProgFilename VARCHAR(255), SuccessCodes VARCHAR(80),
    FailureCodes VARCHAR(80), WarningCodes VARCHAR(80), FilenameExcludeCharSet VARCHAR(80), Options INT, Priority INT, LoadBalanceType INT,
    LoadBalanceLimit INT, LoadLimitOption INT, Description TEXT, MaxTasksTotalCount INT);
CREATE TABLE TApplParameter (ID INT AUTO_INCREMENT PRIMARY KEY, ApplicationID INT, Type INT, Options INT, Value TEXT, ImportedValue TEXT);

INSERT INTO TWorkflowType (ID, InternalName, Name, WorkflowClass, Options, Delete_Success_AfterSeconds, MaxTasksTotalCount)
    VALUES (1, 'proof', 'Proof', 'proofing', 1, 3600, 4);
INSERT INTO TPrinter (ID, Manufacturer, Model, DeviceKind, DisplayName, Capabilities) VALUES (1, 'Epson', 'SC-P9500', 2, 'Proofer 1', 5);
INSERT INTO TApplication (ID, ActionType, ProgFilename, SuccessCodes, Options, Priority) VALUES (1, 0, 'rip', '0', 2, 1);
INSERT INTO TApplParameter (ApplicationID, Type, Options, Value) VALUES (1, 1, 0, '%input%'), (1, 0, 1, '-proof');
INSERT INTO TWorkflowNode (ID, WorkflowTypeID, InternalName, Name, PrinterID, ApplicationID, Options)
    VALUES (1, 1, 'in', 'Input', NULL, NULL, 2), (2, 1, 'print', 'Print', 1, 1, 4);
INSERT INTO TWorkflowPath (WorkflowNodeID, NextWorkflowNodeID, PathUsage, Options) VALUES (1, 2, 'success', 2), (2, 0, 'success', 0);
INSERT INTO TJobStatusCmd (WorkflowNodeID, ProgramName, ProgramStep, Operation, Name, Value) VALUES (2, 'done', 1, 0, 'status', 'printed');
INSERT INTO TParameterType (ID, AttributeType, Value, Description) VALUES (1, 1, '1', 'Paper'), (1, -1, 'glossy', 'Glossy paper');
INSERT INTO TParameterName (Name, Kind, TParameterType_ID, Description, OrderOfPresentation)
    VALUES ('paper@proofing::media', 1, 1, 'Paper to proof on', 1.5);
