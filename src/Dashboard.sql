-- Tables of the Dashboard: the work orders that its views are built from, and the saved chart views.
CREATE TABLE IF NOT EXISTS WorkOrder (
    WorkOrderId INTEGER PRIMARY KEY,
    Technician VARCHAR(50),
    Category VARCHAR(50),
    Hours REAL,
    OpenDate TIMESTAMP
);

CREATE TABLE IF NOT EXISTS ChartView (
    ChartViewId INTEGER PRIMARY KEY,
    TechnicianId INTEGER,
    Name VARCHAR(100),
    TableName VARCHAR(100),
    TimeDimension VARCHAR(100),
    Query VARCHAR(2000)
);
