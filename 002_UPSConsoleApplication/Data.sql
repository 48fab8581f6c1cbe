CREATE TABLE base ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single);
CREATE TABLE AllEvent ([Date] DATETIME, [MachineName] VARCHAR, [EventIndex] LONG);
CREATE TABLE AccountActivity ([SerialNumber] AUTOINCREMENT, [ActivityDate] DATETIME, [Activity] LONG);
CREATE TABLE Schedule ([Number] AUTOINCREMENT, [Machine] VARCHAR, [Frequency] VARCHAR, [Item] VARCHAR, [Date] VARCHAR, [Week] VARCHAR, [Time] VARCHAR, [Note] VARCHAR);
