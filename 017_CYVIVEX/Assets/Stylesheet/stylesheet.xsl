<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a report written by ReportUtils (Report / Objects / ReportContent) as an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />

  <xsl:template match="/Report">
    <html>
      <head>
        <title><xsl:value-of select="ReportContentParent" /></title>
      </head>
      <body>
        <h1><xsl:value-of select="ReportContentParent" /></h1>
        <p>Created by <xsl:value-of select="ReportCreator" /></p>
        <xsl:apply-templates select="Objects/ReportContent" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="ReportContent">
    <div style="margin-left:1em">
      <h2><xsl:value-of select="Type" />: <xsl:value-of select="DisplayStrings/string[1]" /></h2>
      <xsl:if test="Properties/ReportProperty">
        <table border="1">
          <tr><th>Property</th><th>Value</th><th>Validated</th></tr>
          <xsl:for-each select="Properties/ReportProperty">
            <tr>
              <td><xsl:value-of select="Name" /></td>
              <td><xsl:value-of select="DisplayValue" /></td>
              <td><xsl:value-of select="ValidationTS" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:if>
      <xsl:apply-templates select="Children/ReportContent" />
    </div>
  </xsl:template>
</xsl:stylesheet>
