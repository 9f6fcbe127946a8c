-- The measurements database shared by the four sites.
CREATE TABLE MeasurementData (
    MeasurementDataId int IDENTITY(1,1) PRIMARY KEY,
    MeasurementName nvarchar(50) NOT NULL,
    MeasurementTimeStamp datetime NOT NULL,
    MeasurementValue float NOT NULL
);
GO
CREATE VIEW GetMeasurementData AS
SELECT MeasurementDataId, MeasurementName, MeasurementTimeStamp, MeasurementValue FROM MeasurementData;
GO
CREATE PROCEDURE SaveMeasurementData @MeasurementName nvarchar(50), @MeasurementValue float AS
INSERT INTO MeasurementData (MeasurementName, MeasurementTimeStamp, MeasurementValue)
VALUES (@MeasurementName, GETDATE(), @MeasurementValue);
GO
